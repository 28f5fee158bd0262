/*
 * Discovers placement conditions by reflection. Every loaded assembly is scanned for MonoBehaviour
 * subclasses, and each ConditionAttribute declared directly on such a class is returned with its
 * Behaviour field set to that class. The scan runs again on every call, so results are not cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class ConditionHelper : MonoBehaviour
    {
        public static List<ConditionAttribute> GetConditions()
        {
            List<ConditionAttribute> monos = new List<ConditionAttribute>();

            foreach (var type in GetAllSubTypes(typeof(MonoBehaviour)))
            {
                // The false argument skips inherited attributes, so a subclass of a marked
                // condition is not listed unless it carries its own attribute.
                foreach (var attribute in type.GetCustomAttributes(typeof(ConditionAttribute), false))
                {
                    if (attribute is ConditionAttribute attr)
                    {
                        attr.Behaviour = type;

                        monos.Add(attr);
                    }
                }
            }

            return monos;
        }

        public static List<ConditionAttribute> GetConditionsByTarget(ConditionTarget target)
        {
            List<ConditionAttribute> monos = new List<ConditionAttribute>();

            foreach (var type in GetAllSubTypes(typeof(MonoBehaviour)))
            {
                foreach (var attribute in type.GetCustomAttributes(typeof(ConditionAttribute), false))
                {
                    if (attribute is ConditionAttribute attr && attr.Target == target)
                    {
                        attr.Behaviour = type;

                        monos.Add(attr);
                    }
                }
            }

            // OrderBy is stable, so conditions with equal DrawerProperty keep their discovery
            // order.
            monos = monos.OrderBy(x => x.DrawerProperty).ToList();

            return monos;
        }

        public static IEnumerable<Type> GetAllSubTypes(Type aBaseClass)
        {
            var result = new List<Type>();

            foreach (var assembly in System.AppDomain.CurrentDomain.GetAssemblies())
            {
                // An exception from GetTypes, such as one raised by a type that cannot load,
                // propagates and ends the whole scan.
                var types = assembly.GetTypes();

                // IsSubclassOf excludes the base class itself but matches indirect descendants.
                result.AddRange(types.Where(T => T.IsSubclassOf(aBaseClass)));
            }

            return result.ToArray();
        }
    }
}
