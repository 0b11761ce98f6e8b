/*
 * Answers permit checks, term searches and case lookups from one JSON document held in a static
 * field, using its permits, libs and cases sections.
 */
using OBRALIO.Common.Models;
using OBRALIO.InterviewerEngine.Models.Input.Semantic;
using OBRALIO.InterviewerEngine.Models.Output;
using Newtonsoft.Json.Linq;
using System.Net;

namespace OBRALIO.Common
{
    public static class UMKBWorker
    {
        private static readonly JObject umkb = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "umkb.json")));

        public static bool TryAuth(Container container, string service)
        {
            // A permit missing from permits yields null, which is not true, so control falls
            // through to the 401 alert.
            if (umkb["permits"][container.Permit]?.Values<string>().Contains(service) == true) return true;
            container.SetAlert(HttpStatusCode.Unauthorized, false, "Permit is not valid!");
            return false;
        }

        public static List<Content> Search(string text, List<int> levels, string libs, out Alert alert)
        {
            alert = new Alert();
            alert.Ok();
            // Unknown library ids contribute nothing, text matches anywhere in a term ignoring
            // case, and null levels accept every level; the alert is Ok even when nothing matches.
            return libs.Split(',').SelectMany(lib => umkb["libs"][lib]?.ToObject<List<Term>>() ?? [])
                .Where(term => term.Text.Contains(text, StringComparison.OrdinalIgnoreCase) && (levels == null || levels.Contains(term.Level)))
                .ToList<Content>();
        }

        public static Case GetCase(long id) => umkb["cases"][id.ToString()].ToObject<Case>();
    }
}
