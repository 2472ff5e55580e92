/*
 * Folder options passed as nFlags to ITheServer.GetCategories and GetObjects.
 */
using System.Runtime.InteropServices;

namespace Therefore.API
{
  [TypeIdentifier("37687f89-8603-4e42-a5f4-4fbab011d5f3", "Therefore.API.TheGetObjectFlags")]
  public enum TheGetObjectFlags
  {
    GetNoFolders = 1,
    GetAllFolders = 2,
  }
}
