/*
 * Request and reply models that all derive from Container, so each carries a permit and an alert,
 * and a handler can record a failure on the object it returns.
 */
using OBRALIO.Common.Models;
using OBRALIO.InterviewerEngine.Models.Output;
using System.Net;

namespace OBRALIO.Common.Models
{
    public class Container
    {
        public string Permit { get; set; }
        /// <summary>
        /// Starts as an Alert with default values (Code 0, Success false, Message null) until Ok or
        /// SetAlert is called.
        /// </summary>
        public Alert Alert { get; set; } = new Alert();

        public void SetAlert(HttpStatusCode code, bool success, string message) =>
            Alert = new Alert { Code = code, Success = success, Message = message };
    }

    public class CheckerInput : Container
    {
        public int Lib { get; set; }
        public int Id { get; set; }
        public Dictionary<long, bool> Answers { get; set; }
        public Dictionary<long, bool> Dialog { get; set; }
        public string Lang { get; set; }
    }

    public class CheckerOutput : Container
    {
        public List<Content> Units { get; set; }
        public long TriggerId { get; set; }
    }
}

namespace UMKBRequests.Models.API.Semantic
{
    public class SearchRequest : Container
    {
        public string Text { get; set; }
        public List<int> Levels { get; set; }
        public List<int> Libs { get; set; }

        /// <summary>
        /// Joins Libs with commas, so [1, 2] gives "1,2"; a null or empty list gives an empty
        /// string, sets a 400 alert and returns false.
        /// </summary>
        public bool TryGetLibsString(out string libs)
        {
            libs = string.Join(",", Libs ?? []);
            if (libs == "") SetAlert(HttpStatusCode.BadRequest, false, "Libs don't sended in request!");
            return libs != "";
        }
    }

    public class SearchResult : Container
    {
        public List<Content> result { get; set; }
    }
}
