/*
 * Exception types with fixed messages for corrupt input data and for an invalid parameter.
 */
using SevenZip.Compression.RangeCoder;
using System;

namespace SevenZip
{
	class DataErrorException : ApplicationException
	{
		public DataErrorException() : base("Data Error") { }
	}
	class InvalidParamException : ApplicationException
	{
		public InvalidParamException() : base("Invalid Parameter") { }
	}
}
