namespace i_ZamDD_WPF.Properties {
    /// <summary>
    ///   Klasa zasobu o ustawieniu silnie typowanym, do wyszukiwania zlokalizowanych ciągów itp.
    /// </summary>
    // Ta klasa została automatycznie wygenerowana za pomocą narzędzia StronglyTypedResourceBuilder
    // klasy za pomocą narzędzia takiego jak ResGen lub Visual Studio.
    // Aby dodać lub usunąć element, edytuj plik ResX i ponownie uruchom narzędzie ResGen
    // z opcją /str lub ponownie utwórz projekt VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie ResourceManager używane przez tę klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("i_ZamDD_WPF.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Przesłania właściwość CurrentUICulture bieżącego wątku dla wszystkich
        ///   przypadków przeszukiwania tego zasobu za pomocą tej klasy przeszukującej zasób o ustawieniu silnie typowanym.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Przeszukuje zlokalizowane ciągi podobne do Profil.
        /// </summary>
        public static string __i_ZamDD_Profile {
            get {
                return ResourceManager.GetString("__i_ZamDD_Profile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Przeszukuje zlokalizowane ciągi podobne do Profil_Usun.
        /// </summary>
        public static string __i_ZamDD_Profile_Usun {
            get {
                return ResourceManager.GetString("__i_ZamDD_Profile_Usun", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Przeszukuje zlokalizowane ciągi podobne do Profil_Zapisz_Nowy.
        /// </summary>
        public static string __i_ZamDD_Profile_Zapisz {
            get {
                return ResourceManager.GetString("__i_ZamDD_Profile_Zapisz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Przeszukuje zlokalizowane ciągi podobne do -UNION-.
        /// </summary>
        public static string _WersjaRK_UNION_ {
            get {
                return ResourceManager.GetString("_WersjaRK_UNION_", resourceCulture);
            }
        }
    }
}
