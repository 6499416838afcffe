/*
 * Exception type for unknown packet signatures and failed response decoding.
 */
using System;

namespace ObteTix.Content
{
    public class NetworkException: Exception
    {
        public NetworkException() { }
        public NetworkException(string message): base(message) { }
    }
}
