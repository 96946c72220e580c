#pragma warning disable 1591

namespace FdbManager.Properties {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FdbManager.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ConnectingToOracle {
            get {
                return ResourceManager.GetString("ConnectingToOracle", resourceCulture);
            }
        }
        
        internal static string ConnectingToOracleFailed {
            get {
                return ResourceManager.GetString("ConnectingToOracleFailed", resourceCulture);
            }
        }
        
        internal static string CreationParams_DataImport {
            get {
                return ResourceManager.GetString("CreationParams_DataImport", resourceCulture);
            }
        }
        
        internal static string CreationParams_DataSource_Oracle {
            get {
                return ResourceManager.GetString("CreationParams_DataSource_Oracle", resourceCulture);
            }
        }
        
        internal static string CreationParams_DataSource_Xml {
            get {
                return ResourceManager.GetString("CreationParams_DataSource_Xml", resourceCulture);
            }
        }
        
        internal static string CreationParams_FdbCharSet {
            get {
                return ResourceManager.GetString("CreationParams_FdbCharSet", resourceCulture);
            }
        }
        
        internal static string CreationParams_FdbFile {
            get {
                return ResourceManager.GetString("CreationParams_FdbFile", resourceCulture);
            }
        }
        
        internal static string CreationParams_FdbFileSize {
            get {
                return ResourceManager.GetString("CreationParams_FdbFileSize", resourceCulture);
            }
        }
        
        internal static string CreationParams_FdbPageSize {
            get {
                return ResourceManager.GetString("CreationParams_FdbPageSize", resourceCulture);
            }
        }
        
        internal static string CreationParams_OracleConnStr {
            get {
                return ResourceManager.GetString("CreationParams_OracleConnStr", resourceCulture);
            }
        }
        
        internal static string CreationParams_OracleUser {
            get {
                return ResourceManager.GetString("CreationParams_OracleUser", resourceCulture);
            }
        }
        
        internal static string CreationParams_Time {
            get {
                return ResourceManager.GetString("CreationParams_Time", resourceCulture);
            }
        }

        internal static string CreationParams_XmlFile {
            get {
                return ResourceManager.GetString("CreationParams_XmlFile", resourceCulture);
            }
        }

        internal static string CreationResult_DatabaseCreatingCancelled {
            get {
                return ResourceManager.GetString("CreationResult_DatabaseCreatingCancelled", resourceCulture);
            }
        }
        
        internal static string CreationResult_DatabaseCreatingError {
            get {
                return ResourceManager.GetString("CreationResult_DatabaseCreatingError", resourceCulture);
            }
        }
        
        internal static string CreationResult_ErrorCallStack {
            get {
                return ResourceManager.GetString("CreationResult_ErrorCallStack", resourceCulture);
            }
        }
        
        internal static string CreationResult_ErrorExceptionStack {
            get {
                return ResourceManager.GetString("CreationResult_ErrorExceptionStack", resourceCulture);
            }
        }
        
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        internal static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        internal static string UpdatingDatabase {
            get {
                return ResourceManager.GetString("UpdatingDatabase", resourceCulture);
            }
        }

        internal static string UpdatingDatabaseFailed {
            get { return ResourceManager.GetString("UpdatingDatabaseFailed", resourceCulture); }
        }

        internal static string UpdatingDatabaseSuccess {
            get { return ResourceManager.GetString("UpdatingDatabaseSuccess", resourceCulture); }
        }

        internal static string WrongPath {
            get {
                return ResourceManager.GetString("WrongPath", resourceCulture);
            }
        }
        
        internal static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
