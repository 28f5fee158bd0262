/*
 * Marker attribute, one per property and inherited; DataEditComp puts it on ExportFilename.
 */
using System;

namespace Extend
{
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class DataExportFilenameAttribute : Attribute { }
}
