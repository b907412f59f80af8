/*
 * Reads adapter settings from an XML file beside the assembly into one shared Configuration
 * object, and hands the same file to log4net to set up logging. The static constructor of
 * ConfigurationManager creates the object, loads it and logs the resulting values, so the first
 * access to any static member triggers the whole load once. Loading goes from file to stream to
 * XML document to a single P4DNUDMAdapter element, then passes each attribute and child element
 * through SetConfigurationValue. A missing file, unreadable XML and a missing or repeated element
 * are logged and leave the defaults in place.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Threading;
using log4net;
using log4net.Config;

namespace BelleTor.UDM.Client
{
    sealed class ConfigurationManager
    {
        #region constants and static variables
        internal const string CONFIG_FILE_NAME = "P4DNUDMAdapter.config";
        private static readonly ILog log;
        /// <summary>
        /// This stays null until the static constructor runs. After that it is never replaced, only
        /// filled in.
        /// </summary>
        private static Configuration assemblyConfiguration = null;
        private static object loadingLock = new object();
        #endregion

        #region properties
        internal static Configuration Configuration
        {
            get { return assemblyConfiguration; }
        }
        #endregion

        #region constructors
        static ConfigurationManager()
        {
            // log is assigned before LoadConfig runs because LoadConfigFromStream and
            // LoadConfigFromXml write to this static field.
            log = LogManager.GetLogger(typeof(ConfigurationManager));
            assemblyConfiguration = new Configuration();
            LoadConfig(assemblyConfiguration);

            // The values are logged after loading, so the output shows the final values, defaults
            // included.
            assemblyConfiguration.LogTo(log);
        }
        #endregion

        #region methods
        internal static void LoadConfiguration()
        {
            //quick method to get type initializer loaded.
        }

        internal static void LoadConfig(Configuration config)
        {
            // CodeBase is a URI, so it is turned into a local file path through Uri.LocalPath.
            Uri uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            string assemblyPath = uri.LocalPath;
            // Keeps everything up to and including the last directory separator, so the config
            // file is looked for beside the assembly. Example: C:\app\bin\x.dll gives
            // C:\app\bin\P4DNUDMAdapter.config.
            string basePath = assemblyPath.Substring(0, assemblyPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            string configFilePath = basePath + CONFIG_FILE_NAME;
            FileInfo info = new FileInfo(configFilePath);

            // log4net is configured from this file whether or not it exists, and ConfigureAndWatch
            // reconfigures logging when the file changes.
            log4net.Config.XmlConfigurator.ConfigureAndWatch(info);
            ILog log = LogManager.GetLogger(typeof(ConfigurationManager));
            log.InfoFormat("configuration is loaded from file [{0}]", configFilePath);
            
            if (File.Exists(info.FullName))
            {
                FileStream configFile = null;
                // This gives five attempts: the pre-decrement test runs the body with countDown at
                // 4, 3, 2, 1 and 0, and it sleeps 250 ms after each failed open.
                int countDown = 5;

                while (--countDown >= 0)
                {
                    try
                    {
                        configFile = info.Open(FileMode.Open, FileAccess.Read, FileShare.Read);
                    }
                    catch (IOException)
                    {
                        if (countDown == 0)
                        {
                            log.ErrorFormat("LoadConfig failed to open XML config file [{0}]", info.Name);
                            configFile = null;
                        }

                        Thread.Sleep(250);
                        continue;
                    }

                    // This is reached only after a successful open and leaves the retry loop with
                    // configFile set.
                    break;
                }

                if (configFile != null)
                {
                    try
                    {
                        LoadConfigFromStream(config, configFile);
                    }
                    finally
                    {
                        // The stream is closed even if parsing throws.
                        configFile.Close();
                    }
                }
            }
        }
        private static void LoadConfigFromStream(Configuration config, Stream configStream)
        {
            if (configStream == null)
            {
                log.Error("LoadConfigFromStream called with null 'configStream' parameter - configuration loading aborted");
                return;
            }

            //load XML document from given stream
            XmlDocument xml = new XmlDocument();
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // No DTD or schema validation is done, so the document is only checked for being
                // well-formed XML.
                settings.ValidationType = ValidationType.None;
                XmlReader reader = XmlReader.Create(configStream, settings);

                xml.Load(reader);
            }
            catch (Exception ex)
            {
                log.Error("LoadConfigFromStream: Error while loading XML configuration", ex);
                // A null document skips the element search below, so the configuration keeps its
                // current values.
                xml = null;
            }

            //look for root element <P4DNUDMAdapter>
            if (xml != null)
            {
                // GetElementsByTagName searches the whole document, so the element is found at any
                // depth, not only as the document root.
                XmlNodeList rootElements = xml.GetElementsByTagName("P4DNUDMAdapter");
                if (rootElements.Count == 0)
                {
                    log.DebugFormat("LoadConfigFromStream: XML configuration does not contain a <{0}> element - configuration loading aborted.", "P4DNUDMAdapter");
                    return;
                }
                // Two or more matching elements anywhere abort loading instead of one being
                // picked.
                if (rootElements.Count > 1)
                {
                    log.ErrorFormat("LoadConfigFromStream: XML configuration contains [{0}] <{1}> elements. Only one is allowed - configuration loading aborted.", rootElements.Count, "P4DNUDMAdapter");
                    return;
                }

                //ok, go and configure full client instance
                LoadConfigFromXml(config, rootElements[0] as XmlElement);
            }
        }

        private static void LoadConfigFromXml(Configuration config, XmlElement element)
        {
            if (element == null)
            {
                log.Error("UDMClientConfiguration: LoadConfigFromXml called with null 'element' parameter - configuration loading aborted");
                return;
            }

            //look for attributes of client element
            foreach (XmlAttribute a in element.Attributes)
            {
                // Attributes are applied before child elements, so a child element with the same
                // name wins. For example, port="1200" together with <port>1300</port> ends at
                // 1300.
                config.SetProperty(a);
            }

            //look for the property elements
            foreach (XmlNode child in element.ChildNodes)
            {
                // Comments and text nodes directly under the element only produce a warning.
                if (child.NodeType == XmlNodeType.Element)
                {
                    // The element's InnerText is used as the value, so any markup nested inside it
                    // is flattened to its text.
                    config.SetProperty(child as XmlElement);
                }
                else
                {
                    log.WarnFormat("node <{0}> was ignored because is not an XML element", child.Name);
                }
            }


        } 
	    #endregion
    }

    sealed class Configuration
    {
        #region constants
        /// <summary>
        /// Singleton is the first member, so it is the zero value that an unset strategy field
        /// holds.
        /// </summary>
        internal enum UDMClientCreationStrategy
        {
            Singleton,
            OnePerCategory
        }
        internal const string SECTION_NAME = "P4DNUDMAdapter";
        private const string PROPERTY_NAME_RECONNECT_TIMEOUT = "reconnectTimeout";
        private const string PROPERTY_NAME_LATENCY = "latencyTime";
        private const string PROPERTY_NAME_HOST = "host";
        private const string PROPERTY_NAME_PORT = "port";
        private const string PROPERTY_NAME_STRATEGY = "clientCreationStrategy";
        #endregion

        #region variables
        /// <summary>
        /// These initial values are what callers get when the file is absent or a value does not
        /// parse.
        /// </summary>
        private int reconnectTimeout = 3000;
        private int latencyTime = 1000;
        private string host = "localhost";
        private int port = 1131;

        /// <summary>
        /// This field has no initialiser, so until the file sets it, it holds the enum's zero
        /// value, Singleton.
        /// </summary>
        private UDMClientCreationStrategy strategy;
        #endregion

        #region properties
        internal int ReconnectTimeout
        {
            get { return reconnectTimeout; }
        }

        internal int LatencyTime
        {
            get { return latencyTime; }
        }

        internal string Host
        {
            get { return host; }
        }

        internal int Port
        {
            get { return port; }
        }

        internal UDMClientCreationStrategy ClientCreationStrategy
        {
            get { return strategy; }
        }
        #endregion

        #region methods
        internal void SetProperty(XmlAttribute attribute)
        {
            SetConfigurationValue(attribute.Name, attribute.Value);
        }

        internal void SetProperty(XmlElement element)
        {
            SetConfigurationValue(element.Name, element.InnerText);
        }

        private void SetConfigurationValue(string key, string value)
        {
            ILog log = LogManager.GetLogger(typeof(Configuration));
            log.DebugFormat("value for configuration property {0} is '{1}'", key, value);
            // Only the first letter is lower-cased. For example, "ReconnectTimeout" becomes
            // "reconnectTimeout" and matches, but "RECONNECTTIMEOUT" becomes "rECONNECTTIMEOUT"
            // and falls to the unknown-key case.
            if (char.IsUpper(key[0]))
            {
                key = key.Substring(0, 1).ToLower() + key.Substring(1);
            }

            switch (key)
            {
                case PROPERTY_NAME_RECONNECT_TIMEOUT :
                    int timeout;
                    // A value that is not an integer keeps the default. The same holds for
                    // latency and port.
                    if (!int.TryParse(value, out timeout))
                    {
                        log.ErrorFormat("{0} attribute value '{1}' is not an integer", key, value);
                    }
                    else
                        reconnectTimeout = timeout;
                    break;

                case PROPERTY_NAME_LATENCY :
                    int latency;
                    if (!int.TryParse(value, out latency))
                    {
                        log.ErrorFormat("{0} attribute value '{1}' is not an integer", key, value);
                    }
                    else
                        latencyTime = latency;
                    break;

                case PROPERTY_NAME_HOST :
                    // Any text is accepted for the host, with no check.
                    host = value;
                    break;

                case PROPERTY_NAME_PORT :
                    int portNumber;
                    // No range check is made, so zero and negative numbers parse and are stored as
                    // the port.
                    if (!int.TryParse(value, out portNumber))
                    {
                        log.ErrorFormat("{0} attribute value '{1}' is not an integer", key, value);
                    }
                    else
                        port = portNumber;
                    break;

                case PROPERTY_NAME_STRATEGY :
                    // Strategy names are matched case-sensitively, unlike the key's first letter.
                    // For example, "onePerCategory" is logged as an error and gives Singleton.
                    switch (value)
                    {
                        case "OnePerCategory" :
                            strategy = UDMClientCreationStrategy.OnePerCategory;
                            break;

                        case "Singleton" :
                            strategy = UDMClientCreationStrategy.Singleton;
                            break;

                        default :
                            log.ErrorFormat("{0} attribute has wrong value value '{1}', use '{2}' instead", key, value, UDMClientCreationStrategy.Singleton);
                            strategy = UDMClientCreationStrategy.Singleton;
                            break;
                    }
                    break;

                default :
                    // Unknown keys are logged at debug level only, so a misspelt property keeps
                    // its default without any error-level entry.
                    log.DebugFormat("attribute {0} in section <{1}> is unknown and will be ignored", key, SECTION_NAME);
                    break;
            }
        }

        internal void LogTo(ILog log)
        {
            // Writes each current value through the given logger. The static constructor passes
            // its own logger once loading has finished.
            log.InfoFormat("property '{0}' configured to {1}", PROPERTY_NAME_RECONNECT_TIMEOUT, ReconnectTimeout);
            log.InfoFormat("property '{0}' configured to {1}", PROPERTY_NAME_LATENCY, LatencyTime);
            log.InfoFormat("property '{0}' configured to '{1}'", PROPERTY_NAME_HOST, Host);
            log.InfoFormat("property '{0}' configured to {1}", PROPERTY_NAME_PORT, Port);
            log.InfoFormat("property '{0}' configured to '{1}'", PROPERTY_NAME_STRATEGY, ClientCreationStrategy);
        } 			
	    #endregion

	}
}
