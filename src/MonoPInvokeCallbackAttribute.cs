/*
 * Attribute whose constructor takes a callback type but stores nothing.
 */
using System;
 
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type) {
    }
}
