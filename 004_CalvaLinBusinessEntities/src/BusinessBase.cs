using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Reflection;


namespace CalvaLin.BusinessEntities
{
    #region BusinessBase
    /// <summary>
    /// Base of every business entity: the id each entity overrides, the user that saves it and
    /// the validation every Save calls before it writes.
    /// </summary>
    [Serializable()]
    public abstract class BusinessBase
    {
        #region Properties

        public abstract int mId { get; set; }
        public int mUserId { get; set; }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Messages of the rules that failed in the last call to Validate.
        /// </summary>
        public string GetValidationMessage()
        {
            return myValidationMessage;
        }

        [NonSerialized]
        private string myValidationMessage = string.Empty;

        /// <summary>
        /// Applies every validation attribute of the entity's properties. Returns false when one
        /// fails; GetValidationMessage then holds the messages of all that failed.
        /// </summary>
        public bool Validate()
        {
            List<string> messages = new List<string>();
            foreach (PropertyInfo myProperty in GetType().GetProperties())
            {
                foreach (ValidationAttribute myAttribute in myProperty.GetCustomAttributes(typeof(ValidationAttribute), true))
                {
                    ValidationContext myContext = new ValidationContext(this, null, null) { MemberName = myProperty.Name };
                    ValidationResult myResult = myAttribute.GetValidationResult(myProperty.GetValue(this, null), myContext);
                    if (myResult != ValidationResult.Success)
                    {
                        messages.Add(myResult.ErrorMessage);
                    }
                }
            }
            myValidationMessage = string.Join(Environment.NewLine, messages);
            return messages.Count == 0;
        }

        #endregion //Methods
    }
    #endregion //BusinessBase
}
