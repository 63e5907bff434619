namespace TelleBex.Models
{
    /// <summary>
    /// A single dropdown choice parsed from template help output.
    /// </summary>
    class DropdownItem
    {
        #region Properties
        /// <summary>
        /// The value of the dropdown item.
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// The description of the dropdown item.
        /// </summary>
        public string Description { get; set; }
        #endregion


        #region Constructor
        /// <summary>
        /// Creates a <see cref="DropdownItem"/>.
        /// </summary>
        /// <param name="value">The value of the dropdown item.</param>
        /// <param name="description">The description of the dropdown item.</param>
        public DropdownItem(string value, string description)
        {
            Value = value;
            Description = description;
        }
        #endregion
    }
}
