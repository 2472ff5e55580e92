/*
 * Reads, on first use of Instance, whether searchable PDF is enabled for the running process,
 * along with the text recognition and orientation correction flags, from the area function list
 * XML file. The result is cached in one lazily created instance. Any read problem is logged and
 * forces IsEnabled to false. IsEnabled is also false whenever
 * CDtOCRSettingsData.Instance.IsEnabled is false.
 */
using System;
using System.Xml;
using System.Diagnostics;
using System.IO;
using Selnevel.iW.Common.Library.IO;

using Selnevel.elroVo.CommonUI.SettingDialog;
using System.Security.Permissions;

namespace Selnevel.elroVo.CommonUI.PdfSettingDialog
{
	public sealed class CDtSearchablePdfData
	{
		private static CDtSearchablePdfData s_instance;

		private const string XML_NODE_SearchablePDF = "SearchablePDF";
		private const string XML_NODE_ISENABLED = "IsEnabled";
		private const string XML_ELEMENT_ISTEXTRECOGNIZE = "IsTextRecognize";
		private const string XML_ELEMENT_ISORIENTATIONCORRECTION = "IsOrientationCorrection";
		
		private bool m_isEnabled;
		private bool m_isTextRecognize;
		private bool m_isOrientationCorrection;

		public static CDtSearchablePdfData Instance
		{
			get
			{
				// Created on first access and reused afterwards, so the file is read only then.
				if (s_instance == null)
				{
					s_instance = new CDtSearchablePdfData();
				}

				return s_instance;
			}
		}

		public bool IsEnabled
		{
			get { return m_isEnabled; }
		}

		public bool IsTextRecognize
		{
			get { return m_isTextRecognize; }
		}

		public bool IsOrientationCorrection
		{
			get { return this.m_isOrientationCorrection; }
		}

		static CDtSearchablePdfData()
		{
		}

		private CDtSearchablePdfData()
		{
			readAreaFunctionListFile();
		}

		[SecurityPermission(SecurityAction.Demand)]
		private void readAreaFunctionListFile()
		{
			string errorMessage = string.Empty;

			try
			{
				String processName = Process.GetCurrentProcess().ProcessName;

				if (string.IsNullOrEmpty(processName))
				{
					errorMessage = "Outside The Scope Of The Process";
					return;
				}
				if (File.Exists(CDtOCRSettingsData.DEFAULT_AREA_FUNCTION_LIST_FILEPATH))
				{
					XmlDocument doc = new XmlDocument();
					CIwFile.Load(ref doc, CDtOCRSettingsData.DEFAULT_AREA_FUNCTION_LIST_FILEPATH, false);
					XmlNode area = doc["Area"];

					if (area == null)
					{
						errorMessage = "XML File Format Error";
						return;
					}

					XmlNode searchablePdf = area[XML_NODE_SearchablePDF];

					if (searchablePdf == null)
					{
						errorMessage = "SearchablePDF node is not Exist";
						return;
					}

					// If no IsEnabled node exists at all, no error is recorded and IsEnabled stays
					// at its default of false.
					foreach (XmlNode node in searchablePdf.ChildNodes)
					{
						if (node.Name.Equals(XML_NODE_ISENABLED))
						{
							bool isExecutableFileNameExist = false;

							foreach (XmlNode settingAppNode in node.ChildNodes)
							{
								// The IsEnabled node holds one child per executable, named after
								// the process; the ordinal match is case-sensitive.
								if (processName.Equals(settingAppNode.Name, StringComparison.Ordinal))
								{
									isExecutableFileNameExist = true;

									// Boolean.Parse accepts only true or false, ignoring case;
									// anything else throws and lands in the catch, which disables
									// the feature.
									m_isEnabled = Boolean.Parse(settingAppNode.InnerText);
									break;
								}
							}

							// Returning here ends the loop, so IsTextRecognize or
							// IsOrientationCorrection nodes that follow IsEnabled are never read.
							if (!isExecutableFileNameExist)
							{
								errorMessage = "IsEnabled node is not Exist";
								return;
							}
						}
						else if (node.Name.Equals(XML_ELEMENT_ISTEXTRECOGNIZE))
						{
							m_isTextRecognize = Boolean.Parse(node.InnerText);
						}
						else if (node.Name.Equals(XML_ELEMENT_ISORIENTATIONCORRECTION))
						{
							m_isOrientationCorrection = Boolean.Parse(node.InnerText);
						}
					}
				}
				else
				{
					errorMessage = "AreaFunctionList is not Found";
				}
			}
			catch (Exception)
			{
				errorMessage = "Failed to readAreaFunctionListFile()";
				return;
			}
			finally
			{
				// Runs after every return above. Any recorded error disables the feature, though
				// flags already parsed keep their values.
				if (!string.IsNullOrEmpty(errorMessage))
				{
					CDtPdfSettingCommon.Logger.LogError(errorMessage);
					m_isEnabled = false;
				}
				else
				{
					// Even after a clean read, the feature stays off unless OCR settings are
					// enabled too.
					if (!CDtOCRSettingsData.Instance.IsEnabled)
					{
						m_isEnabled = false;
					}
				}
			}
		}		
	}
}
