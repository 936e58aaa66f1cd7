/*
 * A translatable string that keeps its default text and its current translation. It registers
 * itself with Translation under its default text when created. Implicit conversions let fields be
 * declared from string literals and used directly as strings. Setting Translation calls the
 * virtual Update so that subclasses can react.
 */
using System.Windows;

namespace Common
{
    public class TransString
    {
        protected string _Default;
        protected string _Translation;
        public TransString(string def)
            : this(def, true)
        {
        }
        public TransString(string def, bool init)
        {
            _Default = def;
            _Translation = def;
            // Instances with the same default text share one entry. With init true, that entry's
            // current translation is applied at once.
            Common.Translation.Add(this, init);
        }
        public string Default
        {
            get
            {
                return _Default;
            }
        }

        public string Translation
        {
            get
            {
                return _Translation;
            }
            set
            {
                _Translation = value;
                Update();
            }
        }

        /// <summary>
        /// Runs after every Translation assignment, including the one made during registration in
        /// the constructor.
        /// </summary>
        public virtual void Update()
        {
        }

        public static implicit operator string(TransString value)
        {
            return value._Translation;
        }

        /// <summary>
        /// Each conversion creates and registers a new instance, so each field built from a literal
        /// gets its own object.
        /// </summary>
        public static implicit operator TransString(string value)
        {
            return new TransString(value);
        }

        public override string ToString()
        {
            return _Translation;
        }
    }
}
