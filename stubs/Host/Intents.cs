// Stand-in for the client framework's actions and intents: the intent the module hands the modal host,
// and the action performer the host hands in (the module calls nothing on it).
using System;
using System.Collections.Generic;

namespace Ace.ActionsIntents.Actions
{
    public interface IActionPerformer
    {
    }

    public class ActionPerformer : IActionPerformer
    {
    }
}

namespace Ace.ActionsIntents.Intents
{
    public class IntentModel
    {
        public IntentModel(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
        /// <summary>Run by the modal host with the intent once it has shown it.</summary>
        public Action<IntentModel> CompletionAction { get; set; }
    }
}
