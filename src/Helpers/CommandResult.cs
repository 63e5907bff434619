/*
 * Carries a finished command's exit code, captured output and error text, and treats exit code
 * zero as success.
 */
namespace TelleBex.Helpers
{
    class CommandResult
    {
        public int Code { get; set; }
        public string Output { get; set; }
        public string Errors { get; set; }
        public bool DidSucceed
        {
            get
            {
                return Code == 0;
            }
        }
        public bool RanSilently { get; set; }
    }
}
