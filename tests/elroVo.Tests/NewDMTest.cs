/*
 * Tests the NewDM connector's internal classes, which are found by name in the assembly of
 * CDtItemPropertyNewDM and called by reflection. One test checks how a refused connection is
 * reported. Others check the CAML Where node built from a search condition. The last checks that a
 * parsed listing is not changed by a later parse.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Xml;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.NewDM;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The NewDM connector (083): the first step of connecting to a library whose server cannot be
    /// reached, and the CAML query a search condition becomes. Its classes are internal, so they are
    /// reached by reflection.
    /// </summary>
    public class NewDMTest
    {
        private static readonly Assembly s_core = typeof(CDtItemPropertyNewDM).Assembly;

        [Fact]
        public void ConnectingToALibraryWhoseServerRefusesTheConnectionEndsInNotFound()
        {
            // A local port that was just free: the connection is refused.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // The connection to a library starts with the version query of its web document service.
            Type initializerType = s_core.GetType("Selnevel.elroVo.DMS.NewDM.CDtEnvironmentInitializer", true);
            object initializer = Activator.CreateInstance(initializerType, "http://localhost:" + port + "/sites/team/Docs", null, null);
            // Invoke wraps the thrown exception in TargetInvocationException. Inside it is a
            // not-found exception that wraps the WebException of the failed connect.
            TargetInvocationException e = Assert.Throws<TargetInvocationException>(
                () => initializerType.GetMethod("VersionInformation").Invoke(initializer, null));
            CDtDMSNotFoundException notFound = Assert.IsType<CDtDMSNotFoundException>(e.InnerException);
            WebException web = Assert.IsType<WebException>(notFound.InnerException);
            Assert.Equal(WebExceptionStatus.ConnectFailure, web.Status);
        }

        [Fact]
        public void ADocumentSearchOnTitleOrNameBecomesAWhereOnFilesWithBothConditions()
        {
            CDtSearchCondition condition = new CDtSearchCondition();
            // A DOCUMENT search adds an FSObjType equals 0 condition, joined by And to the user's
            // conditions.
            condition.SearchItemType = DtSearchItemTypeValue.DOCUMENT;
            // Contains maps to CAML Contains, and StartWith maps to BeginsWith.
            condition.Add(property("Title"), "report", DtSearchOperator.Contains).Or.Add(property("FileLeafRef"), "Q", DtSearchOperator.StartWith);

            Assert.Equal(
                "<Where><And>"
                + "<Eq><FieldRef Name=\"FSObjType\" /><Value Type=\"Text\">0</Value></Eq>"
                + "<Or><Contains><FieldRef Name=\"Title\" /><Value Type=\"Text\">report</Value></Contains>"
                + "<BeginsWith><FieldRef Name=\"FileLeafRef\" /><Value Type=\"Text\">Q</Value></BeginsWith></Or>"
                + "</And></Where>",
                createWhere(condition).OuterXml);
        }

        [Fact]
        public void AnOperatorAfterTwoConditionsTakesTheTreeBuiltSoFarAsItsFirstOperand()
        {
            CDtSearchCondition condition = new CDtSearchCondition();
            // Operators are applied left to right without precedence: A And B Or C becomes
            // Or(And(A, B), C).
            condition.Add(property("A"), "a", DtSearchOperator.Equals).And.Add(property("B"), "b", DtSearchOperator.Equals)
                .Or.Add(property("C"), "c", DtSearchOperator.Equals);

            XmlNode where = createWhere(condition);

            Assert.Equal("Or", where.FirstChild.Name);
            Assert.Equal("And", where.FirstChild.FirstChild.Name);
            // The Or's last child is C's comparison; its first child is the FieldRef that carries
            // the field name.
            Assert.Equal("C", where.FirstChild.LastChild.FirstChild.Attributes["Name"].Value);
        }

        [Fact]
        public void TheRowsOfAListingStayItsOwnAfterTheNextListingIsParsed()
        {
            Type parser = s_core.GetType("Selnevel.elroVo.DMS.NewDM.CDtXmlParser", true);
            MethodInfo parseListItems = parser.GetMethod("ParseListItems", BindingFlags.Public | BindingFlags.Static);

            // The first result is kept while a second listing of two rows is parsed; it must still
            // hold its single row afterwards.
            XmlNodeList first = (XmlNodeList)parseListItems.Invoke(null, new object[] { listItems("1;#a.txt") });
            parseListItems.Invoke(null, new object[] { listItems("2;#b.txt", "3;#c.txt") });

            Assert.Equal(1, first.Count);
            Assert.Equal("1;#a.txt", first[0].Attributes["ows_FileLeafRef"].Value);
        }

        private static XmlNode listItems(params string[] i_fileLeafRefs)
        {
            XmlDocument doc = new XmlDocument();
            string rows = string.Empty;
            foreach (string fileLeafRef in i_fileLeafRefs)
            {
                rows += "<z:row ows_FileLeafRef=\"" + fileLeafRef + "\" />";
            }
            // The rows sit in the rowset namespaces of a list items reply, with ItemCount set to
            // the number of rows.
            doc.LoadXml("<listitems><rs:data ItemCount=\"" + i_fileLeafRefs.Length + "\" xmlns:rs=\"urn:schemas-microsoft-com:rowset\" xmlns:z=\"#RowsetSchema\">" + rows + "</rs:data></listitems>");
            return doc.DocumentElement;
        }

        private static CDtItemProperty property(string i_name)
        {
            // Item and CanonicalName both get the given name, and the property is marked
            // searchable, as a condition on it needs.
            CDtItemPropertyNewDM result = new CDtItemPropertyNewDM();
            result.Item = i_name;
            result.CanonicalName = i_name;
            result.Format = typeof(string);
            result.IsSearchable = true;
            return result;
        }

        private static XmlNode createWhere(CDtSearchCondition i_condition)
        {
            Type factory = s_core.GetType("Selnevel.elroVo.DMS.NewDM.CDtXmlQueryFactory", true);
            // CreateWhereNode is private and static; its second argument is passed as null.
            return (XmlNode)factory.GetMethod("CreateWhereNode", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { i_condition, null });
        }
    }
}
