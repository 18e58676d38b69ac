// Stand-in for Trados Studio's API (see README): a language, as a .NET culture.
using System.Globalization;

namespace Sdl.Core.Globalization
{
    public class Language
    {
        readonly CultureInfo culture;

        public Language(CultureInfo culture)
        {
            this.culture = culture;
        }

        /// <summary>An unknown code throws, as CultureInfo does.</summary>
        public Language(string isoCode) : this(new CultureInfo(isoCode)) { }

        public string IsoAbbreviation => culture.Name;
        public string DisplayName => culture.DisplayName;
        public string EnglishName => culture.EnglishName;
    }
}
