/*
 * Pairs a named string attribute with a changeable default value and hands itself to a handler, so
 * the handler's code for this attribute type runs.
 */
namespace PortretDatabaseStructure
{
    public class PStringAttribute : PAttribute
    {
        private string defaultValue;

        public PStringAttribute(string name, string defaultValue) : base(name)
        {
            this.defaultValue = defaultValue;
        }

        /// <summary>
        /// Leaves the default value null when none is given.
        /// </summary>
        public PStringAttribute(string name) : this(name,null)
        {
        }

        public string DefaultValue
        {
            get
            {
                return this.defaultValue;
            }
            set
            {
                this.defaultValue = value;

            }
        }

        /// <summary>
        /// Because this is typed as PStringAttribute here, the compiler picks the HandleAttribute
        /// overload that best matches this attribute type.
        /// </summary>
        public override void InvokeHandler(PAttributeHandler attributeHandler)
        {
            attributeHandler.HandleAttribute(this);
        }
    }
}
