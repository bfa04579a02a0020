namespace DlaNexo_WPF.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DlaNexo_WPF.Properties.Resources", typeof(Resources).Assembly);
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
        ///   Przeszukuje zlokalizowane ciągi podobne do CREATE OR ALTER PROCEDURE [dbo].[__welrobex_Licencja_Daj].
        /// </summary>
        public static string ___i_sys_Licencja_Daj_ {
            get {
                return ResourceManager.GetString("___i_sys_Licencja_Daj_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Przeszukuje zlokalizowane ciągi podobne do CREATE OR ALTER PROCEDURE [dbo].[__welrobex_Licencja_Zmien].
        /// </summary>
        public static string ___i_sys_Licencja_Zmien_ {
            get {
                return ResourceManager.GetString("___i_sys_Licencja_Zmien_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Przeszukuje zlokalizowane ciągi podobne do CREATE TABLE [dbo].[__welrobex_Licencje].
        /// </summary>
        public static string ___i_sys_Licencje_ {
            get {
                return ResourceManager.GetString("___i_sys_Licencje_", resourceCulture);
            }
        }
    }
}
