/*
 * Holds one address-lookup result as five strings, each defaulting to empty, and renders it as
 * Text joined to Description with " - ". After Dispose nulls every field, ToString and FullAddress
 * return just " - ", because string concatenation treats null as empty.
 */
using System;

namespace Obbezo.Xam.Common.Loqate {
    public class InteractiveFindResponse : IDisposable {
        private string _id = string.Empty;
        private string _type = string.Empty;
        private string _text = string.Empty;
        private string _highlight = string.Empty;
        private string _description = string.Empty;

        public string Id { get => _id; set => _id = value; }
        public string Type { get => _type; set => _type = value; }
        public string Text { get => _text; set => _text = value; }
        public string Highlight { get => _highlight; set => _highlight = value; }
        public string Description { get => _description; set => _description = value; }

        /// <summary>
        /// Callers may omit any argument, and an omitted field stays an empty string rather than
        /// null.
        /// </summary>
        public InteractiveFindResponse(string id = "", string type = "", string text = "", string highlight = "", string description = "") {
            try {
                Id = id;
                Type = type;
                Text = text;
                Highlight = highlight;
                Description = description;
            }
            catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Only nulls the five fields.
        /// </summary>
        public void Dispose() {
            Id = null;
            Type = null;
            Text = null;
            Highlight = null;
            Description = null;
        }

        public override string ToString() {
            try {
                return Text + " - " + Description;
            }
            catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Gives the same result as ToString: Text "10 High St" and Description "London" produce
        /// "10 High St - London".
        /// </summary>
        public string FullAddress() {
            try {
                return Text + " - " + Description;
            }
            catch (Exception) {
                throw;
            }
        }
    }
}
