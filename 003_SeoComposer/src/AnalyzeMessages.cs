using System;
using System.Collections.Generic;

namespace SeoComposer
{
    /// <summary>
    /// One advice group: a category, a heading, advice text, a help link, a step, and the graded
    /// messages collected for it.
    /// </summary>
    public class AnalyzeMessages
    {
        private Index index;
        private string title;
        private string fixPoint;
        private string fixURL;
        private Step step;
        private List<Message> messages;

        public Index Index
        {
            get { return index; }
        }

        public string Title
        {
            get { return title; }
        }

        public string FixPoint { get { return fixPoint; } }

        public string FixURL { get { return fixURL; } }

        public Step Step { get { return step; } }

        public List<Message> Messages
        {
            get { return messages; }
        }

        /// <summary>
        /// Copies the caller's list, so the caller's list is never emptied by this group.
        /// </summary>
        public AnalyzeMessages(Index index, string title, List<Message> messagesList, string fixPoint, Step step, string fixURL)
        {
            this.index = index;
            this.title = title;
            this.messages = new List<Message>(messagesList);
            this.fixPoint = fixPoint;
            this.fixURL = fixURL;
            this.step = step;
        }
        /// <summary>
        /// Always starts with an empty list, so Add can be called right after construction.
        /// </summary>
        public AnalyzeMessages(Index index, string title, string fixPoint, Step step, string fixURL)
        {
            this.index = index;
            this.title = title;
            this.fixPoint = fixPoint;
            this.fixURL = fixURL;
            this.step = step;

            if (messages != null)
            {
                messages.Clear();
                messages = null;
            }

            messages = new List<Message>();
        }

        public void Add(Message message)
        {
            messages.Add(message);
        }

        /// <summary>
        /// The finalizer only empties the list; it holds no unmanaged resources.
        /// </summary>
        ~AnalyzeMessages()
        {
            if (messages != null)
            {
                messages.Clear();
                messages = null;
            }
        }
    }
}
