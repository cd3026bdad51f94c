using System;


namespace CalvaLin.Validation
{
    /// <summary>
    /// Thrown before a save of an entity whose Validate() returns false
    /// </summary>
    [Serializable()]
    public class InvalidSaveOperationException : Exception
    {
        public InvalidSaveOperationException(string message)
            : base(message)
        {

        }
    }
}
