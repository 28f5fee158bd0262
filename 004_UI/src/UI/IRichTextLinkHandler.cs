/*
 * A handler names its link category, parses parameter text into a given collection, then handles
 * the resulting list.
 */
using System.Collections;
using System.Collections.Generic;

namespace UI
{
    public interface IRichTextLinkHandler
    {
        string Category { get; }

        void FillParameters(string paramsText,ICollection<string> parameters);
        void Handle(IReadOnlyList<string> parameters);
    }
}
