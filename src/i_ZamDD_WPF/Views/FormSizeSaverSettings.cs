using System;
using System.Runtime.Serialization;
using System.IO;

namespace i_ZamDD_WPF.Views
{
    /// <summary>
    /// Settings vor Window Size Saver. Using internal because only the window Size Saver needs to see this Class
    /// </summary>
    [Serializable]
    internal class FormSizeSaverSettings
    {
        public double Height;
        public double Width;
        public double YLoc;
        public double XLoc;
        public bool Maximized;

        /// <summary>
        /// Creates a string representation
        /// </summary>
        public override string ToString()
        {
            // Writes the DataContractSerializer XML encoded as Base64, which is the form
            // FromString reads back. Because the type is [Serializable] without [DataContract],
            // every field is written under its own name.
            using (MemoryStream m = new MemoryStream())
            {
                DataContractSerializer b = new DataContractSerializer(typeof(FormSizeSaverSettings));
                b.WriteObject(m, this);
                m.Position = 0;
                byte[] buffer = new byte[(int)m.Length];
                m.Read(buffer, 0, buffer.Length);
                return Convert.ToBase64String(buffer);
            }
        }

        /// <summary>
        /// Converts a String to a Settings Object
        /// </summary>
        internal static FormSizeSaverSettings FromString(string value)
        {
            try
            {
                using (MemoryStream m = new MemoryStream(Convert.FromBase64String(value)))
                {
                    DataContractSerializer b = new DataContractSerializer(typeof(FormSizeSaverSettings));
                    return (FormSizeSaverSettings)b.ReadObject(m);
                }
            }
            catch (Exception)
            {
                // Null input, invalid Base64 or unreadable XML all give default settings with zero
                // sizes and positions and Maximized false, instead of an exception.
                return new FormSizeSaverSettings();
            }
        }
    }
}
