/*
 * Holds a rule's name, whether the rule passed, and a message, all fixed at construction. The file
 * rules put the recorded value in the message on success and the reason on failure.
 */
using System;

namespace Telbetra.Framework.Validation
{
    /// <summary>
    /// The outcome of one rule.
    /// </summary>
    public sealed class ValidationResult
    {
        private readonly String m_Rule;
        private readonly Boolean m_IsValid;
        private readonly String m_Message;

        public ValidationResult(String rule, Boolean isValid, String message)
        {
            this.m_Rule = rule;
            this.m_IsValid = isValid;
            this.m_Message = message;
        }

        public String Rule
        {
            get { return this.m_Rule; }
        }

        public Boolean IsValid
        {
            get { return this.m_IsValid; }
        }

        public String Message
        {
            get { return this.m_Message; }
        }

        public override String ToString()
        {
            // For example, rule "file_version" with message "1.0" gives "file_version: 1.0".
            return this.Rule + ": " + this.Message;
        }
    }
}
