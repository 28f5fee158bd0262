// Stand-in for the Firebase SDK's Firebase.Analytics.Parameter: a named value of an analytics event.
namespace Firebase.Analytics
{
    public class Parameter
    {
        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, double parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        /// <summary>
        /// Firebase's Parameter hides name and value; this stub exposes both.
        /// </summary>
        public string Name { get; }

        public object Value { get; }
    }
}
