// Stand-in for the Feval expression evaluator (namespace GARBEZO.Feval), to which the GM console hands a
// command that no GM handler takes: it evaluates the text as a C#-like expression, here with DynamicExpresso.
namespace GARBEZO.Feval
{
    public static class EvaluationService
    {
        private static readonly DynamicExpresso.Interpreter sInterpreter = new DynamicExpresso.Interpreter();

        public static object Evaluate(string expression)
        {
            return sInterpreter.Eval(expression);
        }
    }
}
