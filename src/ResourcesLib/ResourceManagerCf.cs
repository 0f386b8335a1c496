using System.Globalization;
using System.Resources;

namespace ResourcesLib
{
    /// <summary>
    /// Přeložené texty formulářů (Texty.resx) podle klíče a kultury.
    /// </summary>
    public static class ResourceManagerCf
    {
        private static readonly ResourceManager m_texty = new ResourceManager("ResourcesLib.Texty", typeof(ResourceManagerCf).Assembly);

        /// <summary>
        /// Vrátí text klíče pro kulturu; neznámý klíč vrátí beze změny.
        /// </summary>
        public static string GetLocalizedString(string klic, CultureInfo kultura)
        {
            return m_texty.GetString(klic, kultura) ?? klic;
        }
    }
}
