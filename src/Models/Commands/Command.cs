/*
 * Base for the command models: BuildCommand yields the argument text, BuildCommandForDisplay
 * returns the same text unless a subclass overrides it, and subclasses can override the run flags.
 */
namespace TelleBex.Models.Commands
{
    abstract class Command
    {
        public abstract string BuildCommand();
        public string StartDirectory { get; set; }
        public virtual string BuildCommandForDisplay()
        {
            return BuildCommand();
        }
        public virtual bool RunSilently => true;
        /// <summary>
        /// True runs the command elevated.
        /// </summary>
        public virtual bool RunAsAdmin => false;
    }
}
