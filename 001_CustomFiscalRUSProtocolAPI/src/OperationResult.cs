/*
 * Carries an operation's success flag and an optional message. Only this assembly can construct
 * it, but callers may change both properties.
 */
namespace Custom.Fiscal.RUSProtocolAPI
{
    public class OperationResult
    {
        public bool OperationIsOK { get; set; }
        public string Message { get; set; }

        internal OperationResult(bool operationIsOk)
        {
            this.OperationIsOK = operationIsOk;
        }
        internal OperationResult(bool result, string message)
            : this(result)
        {
            this.Message = message;
        }
    }
}
