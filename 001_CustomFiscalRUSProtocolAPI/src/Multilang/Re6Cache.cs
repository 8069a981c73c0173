/*
 * Keeps one process-wide instance holding two XML documents read from files beside the assembly:
 * the localization document and the error-description document. Current creates the instance under
 * a lock and replaces it when needed. The read methods query the localization document by Map,
 * child element or String name. GetErorrDescription queries the error document by Command and
 * SubCode. WriteMapConfiguration writes a Map element in the layout that GetMapConfiguration and
 * CreateTypeDictionary query.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using System.Reflection;

using Custom.Fiscal.RUSProtocolAPI.Log;

namespace Custom.Fiscal.RUSProtocolAPI.Multilang
{
    /// <summary>
    /// Shared, per-process holder of the localized XML resource document and the error-description
    /// document. It is rebuilt whenever the calling thread's UI culture differs from the culture
    /// it was built for.
    /// </summary>
    public class Re6Cache
    {
        #region fields

        private const string MODULE_NAME = "Re6Cache";

        /// <summary>
        /// Names are placed between single quotes by string.Format, so a name that contains a
        /// single quote does not form a valid XPath.
        /// </summary>
        private const string FORMAT_XPATH_ROOT  = "//Map [@Name='{0}']";
        private const string FORMAT_XPATH_CHILD = "//Map [@Name='{0}']/{1}";

        private const string FORMAT_XPATH_STRING_ROOT = "//String [@Name='{0}']";

        /// <summary>
        /// GetErorrDescription joins these two templates, so an Error element is matched at any
        /// depth below the named Command.
        /// </summary>
        private const string FORMAT_ERR_PATH_ROOT = "//Command [@Name='{0}']";
        private const string FORMAT_ERR_PATH_CHILD = "//Error [@SubCode='{0}']";

        public const string CTRL_NAME_STRING = "String";
        public const string CTRL_NAME_LABEL = "BaseLabel";
        public const string CTRL_NAME_TEXT_BOX = "BaseTextBox";
        public const string CTRL_NAME_MASKED_BOX = "BaseMaskedBox";
        public const string CTRL_NAME_DATA_GRID_VIEW = "BaseDataGridView";
        public const string CTRL_NAME_RADIO_BUTTON = "BaseRadioButton";
        public const string CTRL_NAME_BUTTON = "BaseButton";
        public const string CTRL_NAME_GROUPBOX = "BaseGroupBox";
        public const string CTRL_NAME_CHECKBOX = "BaseCheckBox";
        public const string CTRL_NAME_COMBOBOX = "BaseComboBox";
        public const string CTRL_NAME_MENUSTRIP = "BaseMenuStrip";
        public const string CTRL_NAME_TABPAGE = "BaseTabPage";
        public const string CTRL_NAME_TITLE = "Title";
        public const string CTRL_NAME_DATA_LIST_VIEW = "BaseListView";
        public const string CTRL_NAME_MENU = "BaseMenu";
        public const string CTRL_NAME_TAB = "BaseTabItem";

        /// <summary>
        /// Used only when an instance is built, so a change made through Name takes effect at the
        /// next rebuild.
        /// </summary>
        private static string name = "Re6Cache";
        private static string errorDescriptionFile = "ErrorDescriptions";

        /// <summary>
        /// current is the shared instance. culture is the UI culture name recorded at its last
        /// build and is compared on each access to Current.
        /// </summary>
        private static Re6Cache current;
        private static string culture;
        private static readonly object syncLock = new object();

        /// <summary>
        /// A document stays null only when its file is not found. GetMapConfiguration,
        /// GetTextElement and GetErorrDescription then return null or empty.
        /// </summary>
        private XmlDocument resources;
        private XmlDocument errorDescriptions;
        #endregion fields

        #region CTOR

        public static string Name 
        {   
            get { return Re6Cache.name; }
            set { Re6Cache.name = value; }
        }
        /// <summary>
        /// Private, so instances come only from Current.
        /// </summary>
        private Re6Cache()
        {
            AppLog.LogMessageOnFile("Search for Localizations Config!");

            // Recorded even if neither file loads, so the same culture does not trigger a reload
            // on every access.
            culture = Thread.CurrentThread.CurrentUICulture.Name;

            Process proc = Process.GetCurrentProcess();
            string filePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            string pathIt = String.Empty;
            // Probes it-IT, sk-SK, el-GR, en-US and ru-RU in that order, then the thread culture,
            // then xx-XX, and the first existing file wins. The thread culture is therefore used
            // only when none of the five fixed files exists. For example, with only the en-US file
            // present, the path is the assembly folder plus Re6Cache.re6.en-US.xml.
            try
            {
                // it
                pathIt = filePath + @"\" + String.Format("{0}.re6.{1}.xml", Re6Cache.name, "it-IT");
                if (!File.Exists(pathIt))
                {
                    pathIt = filePath + @"\" + String.Format("{0}.re6.{1}.xml", Re6Cache.name, "sk-SK");
                }
                if (!File.Exists(pathIt))
                {
                    pathIt = filePath + @"\" + String.Format("{0}.re6.{1}.xml", Re6Cache.name, "el-GR");
                }
                if (!File.Exists(pathIt))
                {
                    pathIt = filePath + @"\" + String.Format("{0}.re6.{1}.xml", Re6Cache.name, "en-US");
                }
                if (!File.Exists(pathIt))
                {
                    pathIt = filePath + @"\" + String.Format("{0}.re6.{1}.xml", Re6Cache.name, "ru-RU");
                }
                if (!File.Exists(pathIt))
                {
                    pathIt = filePath + @"\" + String.Format("{0}.re6.{1}.xml", Re6Cache.name, culture);
                }
                // Last option
                if (!File.Exists(pathIt))
                {
                    pathIt = filePath + @"\" + String.Format("{0}.re6.{1}.xml", Re6Cache.name, "xx-XX");
                }
            }
            catch { };

            string pathIt_ErrDesc = String.Empty;
            // Uses the same probing order, but the file name has no .re6 part, for example
            // ErrorDescriptions.en-US.xml.
            try
            {
                // it
                pathIt_ErrDesc = filePath + @"\" + String.Format("{0}.{1}.xml", Re6Cache.errorDescriptionFile, "it-IT");
                if (!File.Exists(pathIt_ErrDesc))
                {
                    pathIt_ErrDesc = filePath + @"\" + String.Format("{0}.{1}.xml", Re6Cache.errorDescriptionFile, "sk-SK");
                }
                if (!File.Exists(pathIt_ErrDesc))
                {
                    pathIt_ErrDesc = filePath + @"\" + String.Format("{0}.{1}.xml", Re6Cache.errorDescriptionFile, "el-GR");
                }
                if (!File.Exists(pathIt_ErrDesc))
                {
                    pathIt_ErrDesc = filePath + @"\" + String.Format("{0}.{1}.xml", Re6Cache.errorDescriptionFile, "en-US");
                }
                if (!File.Exists(pathIt_ErrDesc))
                {
                    pathIt_ErrDesc = filePath + @"\" + String.Format("{0}.{1}.xml", Re6Cache.errorDescriptionFile, "ru-RU");
                }
                if (!File.Exists(pathIt_ErrDesc))
                {
                    pathIt_ErrDesc = filePath + @"\" + String.Format("{0}.{1}.xml", Re6Cache.errorDescriptionFile, Re6Cache.culture);
                }
                // Last option
                if (!File.Exists(pathIt_ErrDesc))
                {
                    pathIt_ErrDesc = filePath + @"\" + String.Format("{0}.{1}.xml", Re6Cache.errorDescriptionFile, "xx-XX");
                }
            }
            catch { };

            if (File.Exists(pathIt))
            {
                try
                {
                    // Assigned before Load, so after a failed load resources is a non-null
                    // document rather than null.
                    resources = new XmlDocument();
                    resources.Load(pathIt);
                    AppLog.LogMessageOnFile("Loaded Localizations: {0}", pathIt);
                }
                catch (XmlException ex)
                {
                    Trace.TraceError(MODULE_NAME, ex);
                    AppLog.LogMessageOnFile(ex);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(MODULE_NAME, ex);
                    AppLog.LogMessageOnFile(ex);
                }
            }
            else
            {
                AppLog.LogMessageOnFile("No Localizations found...");
            }

            // The error descriptions are kept apart from the localization document, and only
            // GetErorrDescription reads them (the localization document when there are none).
            if (File.Exists(pathIt_ErrDesc))
            {
                try
                {
                    // Assigned before Load, so a file that fails to parse still leaves
                    // errorDescriptions non-null. GetErorrDescription then does not fall back to
                    // the localization document.
                    errorDescriptions = new XmlDocument();
                    errorDescriptions.Load(pathIt_ErrDesc);
                    AppLog.LogMessageOnFile("Loaded Error Descriptions: {0}", pathIt_ErrDesc);
                }
                catch (XmlException ex)
                {
                    Trace.TraceError(MODULE_NAME, ex);
                    AppLog.LogMessageOnFile(ex);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(MODULE_NAME, ex);
                    AppLog.LogMessageOnFile(ex);
                }
            }
            else
            {
                AppLog.LogMessageOnFile("No error descriptions found...");
            }
        }

        #endregion CTOR

        #region properties

        public static Re6Cache Current
        {
            get
            {
                // The unlocked test skips the lock on the common path, and the repeated test
                // inside the lock keeps two threads from both rebuilding. A culture change
                // replaces the instance for all threads, so threads with alternating UI cultures
                // reload the files from disk on each switch.
                if (current == null || Re6Cache.culture != Thread.CurrentThread.CurrentUICulture.Name)
                {
                    lock (syncLock)
                    {
                        if (current == null || Re6Cache.culture != Thread.CurrentThread.CurrentUICulture.Name)
                        {
                            current = new Re6Cache();
                        }
                    }
                }
                return current;
            }
        }

        #endregion properties

        #region methods RE6

        /// <summary>
        /// Returns the first Map whose Name equals mapName, or null when nothing matches or no
        /// document is loaded.
        /// </summary>
        public XmlNode GetMapConfiguration(string mapName)
        {
            XmlNode mapNode = null;
            if (resources != null)
            {
                string xPath = string.Format(FORMAT_XPATH_ROOT, mapName);
                mapNode = this.resources.SelectSingleNode(xPath);
            }
            return mapNode;
        }

        /// <summary>
        /// Visible stays true when an entry has no Visible attribute.
        /// </summary>
        public struct DictionaryField
        {
            public string Value;
            public bool Visible;
        }

        public Dictionary<string, DictionaryField> CreateTypeDictionary(XmlNode mapNode, string strType, string mapName)
        {
            // For example, mapName Main and strType BaseLabel give //Map [@Name='Main']/BaseLabel.
            // Because the path starts with //, the search runs from the document root of mapNode.
            // A null mapNode throws.
            string xPath = string.Format(FORMAT_XPATH_CHILD, mapName, strType);

            Dictionary<string, DictionaryField> mappedFields = new Dictionary<string, DictionaryField>();

            XmlNodeList nodes = mapNode.SelectNodes(xPath);

            foreach (XmlNode node in nodes)
            {
                if (node is XmlElement)
                {
                    XmlElement element = (XmlElement)node;
                    string nametype = element.GetAttribute("Name");
                    string value = element.GetAttribute("Value");
                    string visible = element.GetAttribute("Visible");

                    // Entries without Name or Value are skipped, and for duplicate Names the first
                    // entry wins.
                    if (!string.IsNullOrEmpty(nametype) && !string.IsNullOrEmpty(value) &&
                        (!mappedFields.ContainsKey(nametype)))
                    {
                        DictionaryField field;
                        field.Visible = true;
                        field.Value = value;
                        if (!string.IsNullOrEmpty(visible))
                        {
                            // Boolean.Parse accepts only true or false in any letter case. Any
                            // other text throws FormatException out of this method.
                            field.Visible = Boolean.Parse(visible);
                        }
                        mappedFields.Add(nametype, field);
                    }
                }
            }
            return mappedFields;
        }

        public string GetTitleElement(XmlNode mapNode)
        {
            // Returns the Value attribute of the map node itself, such as one returned by
            // GetMapConfiguration. A null mapNode gives an empty string.
            XmlElement titleElement = mapNode as XmlElement;
            if (mapNode != null)
            {
                return titleElement.GetAttribute("Value");
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns the inner text of the first String element with this Name, or an empty string.
        /// </summary>
        public string GetTextElement(string name)
        {
            string text = String.Empty;
            XmlNode node = null;
            if (resources != null)
            {
                string xPathString = string.Format(FORMAT_XPATH_STRING_ROOT, name);
                node = this.resources.SelectSingleNode(xPathString);
                if (node != null)
                {
                    text = node.InnerText;
                }
            }
            return text;
        }

        public string GetErorrDescription(string command, string name)
        {
            string text = String.Empty;
            XmlNode node = null;
            // Falls back to the localization document only when no error document object exists.
            XmlDocument descriptions = errorDescriptions ?? resources;
            if (descriptions != null)
            {
                string xPath_Root = string.Format(FORMAT_ERR_PATH_ROOT, command);
                string xPath_Child = string.Format(FORMAT_ERR_PATH_CHILD, name);
                // For example, command Open and name 3 give //Command [@Name='Open']//Error
                // [@SubCode='3']. The first match's inner text is returned.
                string xPathString = xPath_Root + xPath_Child;

                node = descriptions.SelectSingleNode(xPathString);
                if (node != null)
                {
                    text = node.InnerText;
                }
            }
            return text;
        }
        #endregion methods RE6

        #region methods - Gererator

        /// <summary>
        /// Writes one element named label for each entry, with Value and Name attributes, in the
        /// dictionary's enumeration order. A null or empty dictionary writes nothing.
        /// </summary>
        private void WriteListElem(XmlWriter writer, string label, Dictionary<string, string> list)
        {
            if (list != null && list.Count > 0)
            {
                foreach (string key in list.Keys)
                {
                    string value;
                    list.TryGetValue(key, out value);

                    writer.WriteStartElement(label);
                        writer.WriteAttributeString("Value", value);
                        writer.WriteAttributeString("Name", key);
                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Entries are paired by index, so dictionatyList[i] is written under the element name
        /// userCtrlArray[i], and dictionatyList needs at least as many items as userCtrlArray.
        /// Exceptions are traced and not rethrown.
        /// </summary>
        public void WriteMapConfiguration(string xmlFileName, string mapName, string mapValue, string[] userCtrlArray, Dictionary<string, string>[] dictionatyList)
        {
            XmlWriter xmlWriter = null;
            try
            {
                XmlWriterSettings xws = new XmlWriterSettings();
                xws.Indent = true;
                // Creating the writer from a path creates the file or overwrites an existing one.
                xmlWriter = XmlWriter.Create(xmlFileName, xws);

                xmlWriter.WriteStartElement("Map");
                    xmlWriter.WriteAttributeString("Name", mapName);
                    xmlWriter.WriteAttributeString("Value", mapValue);

                    for (int i = 0; i < userCtrlArray.Length; i++)
                    {
                        WriteListElem(xmlWriter, userCtrlArray[i], dictionatyList[i]);
                    }
                xmlWriter.WriteEndElement();
                xmlWriter.Flush();
                xmlWriter.Close();
            }
            catch (Exception ex)
            {
                Trace.TraceError(MODULE_NAME, ex);
            }
            finally
            {
                // Closes the writer when an exception stopped the writing partway.
                if (xmlWriter != null)
                {
                    xmlWriter.Close();
                }
            }
        }

        #endregion methods - Gererator
    }
}
