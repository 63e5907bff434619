namespace TelleBex.Models
{
    /// <summary>
    /// Whether an operation succeeded and, when it didn't, why.
    /// </summary>
    internal class OperationResult
    {
        public bool DidSucceed { get; set; }
        public string ErrorMessage { get; set; }

        public OperationResult()
        {
            ErrorMessage = "";
        }

        public OperationResult(bool didSucceed, string errorMessage = "")
        {
            DidSucceed = didSucceed;
            ErrorMessage = errorMessage;
        }
    }

    /// <summary>
    /// An OperationResult that carries what the operation produced.
    /// </summary>
    internal class OperationResultWithData<T> : OperationResult
    {
        public T Data { get; set; }

        public OperationResultWithData()
        {
        }

        public OperationResultWithData(bool didSucceed, T data, string errorMessage = "") : base(didSucceed, errorMessage)
        {
            Data = data;
        }
    }
}
