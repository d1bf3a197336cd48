/*
 * Marker attribute with no data; OpenProjectReqest.Options carries it.
 */
using System;

namespace ALIpcClient_2026
{
    public class NullableResultAttribute : System.Attribute
    {
        public NullableResultAttribute() { }
    }
}
