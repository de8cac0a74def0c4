/*
 * Two internal exception types that carry only fixed messages: "Data Error" and "Invalid
 * Parameter".
 */
using System;

namespace SevenZip
{
    internal class DataErrorException : ApplicationException
    {
        public DataErrorException() : base("Data Error") { }
    }

    internal class InvalidParamException : ApplicationException
    {
        public InvalidParamException() : base("Invalid Parameter") { }
    }
}
