// Stand-in for the Smart Localization library's SmartCultureInfo: a language the game ships texts in.
namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;

        public SmartCultureInfo(string languageCode)
        {
            this.languageCode = languageCode;
        }
    }
}
