/*
 * Models a case of questions and triggers and runs an interview over it. The wrapper loads a case
 * by id, merges each step's answers into a shared state, scores every trigger with a function
 * built from the case, and lists the questions not yet answered.
 */
using OBRALIO.Common;
using OBRALIO.InterviewerEngine.Interfaces;
using OBRALIO.InterviewerEngine.Models.Input.Semantic;
using OBRALIO.InterviewerEngine.Models.Output;

namespace OBRALIO.InterviewerEngine.Models.Output
{
    public class Content
    {
        public long Id { get; set; }
        public string Text { get; set; }
    }
}

namespace OBRALIO.InterviewerEngine.Models.Input.Semantic
{
    public class Term : Content
    {
        public int Level { get; set; }
    }

    public class Case
    {
        public Dictionary<long, Dictionary<string, string>> Questions { get; set; }
        public Dictionary<long, List<long>> Triggers { get; set; }
    }
}

namespace OBRALIO.InterviewerEngine.Interfaces
{
    public interface IProbabilityCalculatorFactory
    {
        Func<Dictionary<long, bool>, Dictionary<long, double>> Create(Case found);
    }
}

namespace OBRALIO.InterviewerEngine.Interviewer
{
    public class Factory
    {
        public Case Create(long id) => UMKBWorker.GetCase(id);
    }
}

namespace OBRALIO.InterviewerEngine.ProbabilityCalculator
{
    /// <summary>
    /// Questions with no answer count as no: a trigger over questions 1 and 2 with only 1 answered
    /// yes scores 0.5.
    /// </summary>
    public class Factory : IProbabilityCalculatorFactory
    {
        // A trigger's probability is the share of its questions answered yes.
        public Func<Dictionary<long, bool>, Dictionary<long, double>> Create(Case found) => answers =>
            found.Triggers.ToDictionary(trigger => trigger.Key, trigger => trigger.Value.Count(id => answers.GetValueOrDefault(id)) / (double)trigger.Value.Count);
    }
}

namespace OBRALIO.InterviewerEngine
{
    public class InterviewerState : Dictionary<long, bool> { }

    /// <summary>
    /// Init must run before SetAnsvers, which otherwise reads a null case.
    /// </summary>
    public class InterviewerWrapper(Interviewer.Factory factory, IProbabilityCalculatorFactory calculators, InterviewerState state)
    {
        private Case found;

        public void Init(long id) => found = factory.Create(id);

        public (List<Content>, long) SetAnsvers(Dictionary<long, bool> answers, Dictionary<long, bool> dialog, string lang)
        {
            // Dialog is copied before answers, so an id present in both keeps the answers value,
            // and entries from earlier calls stay in state.
            foreach (var answer in (dialog ?? []).Concat(answers ?? [])) state[answer.Key] = answer.Value;
            var best = calculators.Create(found)(state).MaxBy(probability => probability.Value);
            // Each question text is read by lang, so a language the question lacks throws
            // KeyNotFoundException.
            var units = found.Questions.Where(question => !state.ContainsKey(question.Key))
                .Select(question => new Content { Id = question.Key, Text = question.Value[lang] }).ToList();
            // The top trigger id is returned only at 0.75 or more, otherwise 0: three of four yes
            // fires, two of three does not.
            return (units, best.Value >= 0.75 ? best.Key : 0);
        }
    }
}
