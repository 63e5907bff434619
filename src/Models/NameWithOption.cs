/*
 * Pairs a display name with an option value of any type; both are set by the constructor and stay
 * writable.
 */
namespace TelleBex.Models
{
    class NameWithOption<T>
    {
        public string Name { get; set; }
        public T Option { get; set; }

        public NameWithOption(string name, T option)
        {
            Name = name;
            Option = option;
        }
    }
}
