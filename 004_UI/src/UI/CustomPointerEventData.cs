/*
 * Extends Unity's PointerEventData with a CustomData slot. The second constructor clones a source
 * event by reflection. It copies each public instance property that has both a public getter and a
 * public setter.
 */
using System.Reflection;
using UnityEngine.EventSystems;

namespace UI
{
    public class CustomPointerEventData : PointerEventData
    {
        public CustomData CustomData { get; set; }

        public CustomPointerEventData(EventSystem eventSystem)
            : base(eventSystem)
        { }

        public CustomPointerEventData(EventSystem eventSystem, PointerEventData originalEventData)
            : base(eventSystem)
        {
            CopyPropertiesFromOriginalEventData(originalEventData);
        }

        private void CopyPropertiesFromOriginalEventData(PointerEventData originalEventData)
        {
            var bindingFlags = BindingFlags.Instance | BindingFlags.Public;

            // Reflecting on the base type means CustomData and other subclass properties are never
            // copied.
            var propertyInfos = typeof(PointerEventData).GetProperties(bindingFlags);

            foreach (var propertyInfo in propertyInfos)
            {
                var getMethod = propertyInfo.GetGetMethod();
                var setMethod = propertyInfo.GetSetMethod();

                bool isPublicGet = getMethod != null && getMethod.IsPublic;
                bool isPublicSet = setMethod != null && setMethod.IsPublic;

                // Properties without a public getter and setter are skipped and keep the values
                // left by the base constructor.
                if (isPublicGet && isPublicSet)
                {
                    propertyInfo.SetValue(this, propertyInfo.GetValue(originalEventData));
                }
            }
            
        }

    }
}
