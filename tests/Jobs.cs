/*
 * Exercises search and the interviewer through their controllers, relying on the demo permit,
 * libraries and case in umkb.json.
 */
using Microsoft.Extensions.DependencyInjection;
using OBRALIO.Cases.Checker;
using OBRALIO.Common.Models;
using OBRALIO.Controllers.InterviewerControllers;
using OBRALIO.InterviewerEngine;
using UMKBRequests.Models.API.Semantic;
using Xunit;

namespace Tests
{
    public class Jobs
    {
        [Fact]
        public void SearchGivesTheTermsOfTheChosenLibrariesAndLevels()
        {
            // HEART still matches Heart failure and Heart valve because matching ignores case, and
            // Levels [1] keeps only level-1 terms.
            var reply = new Search().SearchRequest(new SearchRequest { Permit = "demo-permit", Text = "HEART", Levels = [1], Libs = [1, 2] });
            Assert.Contains("""result":[{"Level":1,"Id":1,"Text":"Heart failure"},{"Level":1,"Id":3,"Text":"Heart valve"}]""", reply);
        }

        [Fact]
        public void SearchAlertsOnAnInvalidPermitAndOnNoLibraries()
        {
            var denied = new Search().SearchRequest(new SearchRequest { Permit = "other", Libs = [1] });
            Assert.Contains("""Code":401,"Success":false,"Message":"Permit is not valid!""", denied);
            // Leaving Libs null makes the library string empty, which sets the 400 alert.
            Assert.Contains("""Code":400""", new Search().SearchRequest(new SearchRequest { Permit = "demo-permit" }));
        }

        [Fact]
        public void InterviewerAsksTheRestUntilATriggerFires()
        {
            var services = new ServiceCollection();
            Checker.ConfigureServices(services);
            var provider = services.BuildServiceProvider();
            // Each step builds a new controller around a wrapper resolved from the same provider
            // and answers yes to one question.
            string Step(Dictionary<long, bool> dialog, long yes) => new InterviewerController(provider.GetService<InterviewerWrapper>())
                .CheckerAnswer(new CheckerInput { Permit = "demo-permit", Lib = 1, Id = 1, Dialog = dialog, Answers = new() { [yes] = true }, Lang = "en" });

            Assert.Contains("""Units":[{"Id":2,"Text":"Swollen legs?"},{"Id":3,"Text":"Coughing?"}],"TriggerId":0,""", Step(null, 1));
            // Resending question 1 as dialog alongside a yes to 2 lifts trigger 1 to the threshold
            // and leaves only question 3.
            Assert.Contains("""Units":[{"Id":3,"Text":"Coughing?"}],"TriggerId":1,""", Step(new() { [1] = true }, 2));
        }
    }
}
