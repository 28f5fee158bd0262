/*
 * A Scroller subtype that adds nothing; FancySelectScrollView requires it as a component.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

namespace UI
{
    public class FancySelectScroller : Scroller
    {}
}
