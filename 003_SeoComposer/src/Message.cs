namespace SeoComposer
{
    /// <summary>
    /// Immutable pair of a grade and the text shown for one check.
    /// </summary>
    public class Message
    {
        private Level aLevel;
        private string aMessage;

        public Level ALevel
        {
            get { return aLevel; }
        }

        public string AMessage
        {
            get { return aMessage; }
        }

        public Message(Level level, string message)
        {
            this.aLevel = level;
            this.aMessage = message;
        }
    }
}
