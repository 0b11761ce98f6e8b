/*
 * Shared alert result type and a helper that packs two 32-bit numbers into one 64-bit id.
 */
using System.Net;

namespace OBRALIO.Common
{
    public class Alert
    {
        public HttpStatusCode Code { get; set; }
        public bool Success { get; set; }
        public string Message { get; set; }

        public void Ok() => (Code, Success, Message) = (HttpStatusCode.OK, true, "Ok");
    }

    public static class IdParser
    {
        /// <summary>
        /// Casting id to uint keeps a negative id from sign-extending over lib; lib 1 and id 3 give
        /// 4294967299.
        /// </summary>
        public static long GetNewBigId(int lib, int id) => ((long)lib << 32) | (uint)id;
    }
}

namespace OBRALIO.Common.Services
{
    public interface IKeyProvider { }

    public class KeyProvider : IKeyProvider { }
}
