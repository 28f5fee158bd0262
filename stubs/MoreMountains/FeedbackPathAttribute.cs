// Stand-in for the Feel plug-in's MoreMountains.Feedbacks.FeedbackPathAttribute: where a feedback is listed in the editor's menu.
using System;

namespace MoreMountains.Feedbacks
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class FeedbackPathAttribute : Attribute
    {
        public FeedbackPathAttribute(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
