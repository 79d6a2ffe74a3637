using Newtonsoft.Json;

namespace SWATPlusToolbox.modules.dataStructures
{
    // The sentence columns of decision table rows. They are worded by toolboxFunctions, so this
    // part builds only together with it.

    public partial class condition
    {
        [JsonIgnore]
        public string prefix => toolboxFunctions.getCondidionPrefix(this);

        [JsonIgnore]
        public string suffix => toolboxFunctions.getCondidionSuffix(this);
    }

    public partial class action
    {
        [JsonIgnore]
        public string prefix => toolboxFunctions.getActionPrefix(this);

        [JsonIgnore]
        public string suffix => toolboxFunctions.getActionSuffix(this);
    }
}
