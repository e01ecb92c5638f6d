// Stand-in for the PrinceStars framework: the cipher of the service's wire, shared by the client and
// the news service stand-in.
namespace PrinceStars
{
    public static class TextEncryption
    {
        public static string Encrypt(string plain, string password)
        {
            throw new System.NotImplementedException();
        }

        public static string Decrypt(string cipher, string password)
        {
            throw new System.NotImplementedException();
        }
    }
}
