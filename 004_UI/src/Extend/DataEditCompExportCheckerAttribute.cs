/*
 * Marker attribute, at most one per method, not inherited by overrides.
 */
using System;

namespace Extend
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    public class DataEditCompExportCheckerAttribute : Attribute { }
}
