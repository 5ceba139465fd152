// Stand-in for the AMCLicense trial check (a licence service). It always refuses: no trial days
// are left, whatever the key phrase.
namespace AMCLicense
{
    public static class Program
    {
        /// <summary>
        /// The trial days left for the key phrase: always 0.
        /// </summary>
        public static int Check(string keyPhrase)
        {
            return 0;
        }
    }
}
