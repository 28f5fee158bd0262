/*
 * Base for every unit builder. On its first call, GetUnitCompTypes fills the component type list
 * by running the subclass's RegisterUnitCompTypes, sorts it with TypeEx.TypeComparator, and then
 * returns the same cached list afterwards.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using Game.Extensions;

namespace Map.UnitBuilder {
    public abstract class UnitBuilderBase : IUnitBuilder, IScannable {

        private List<Type> mCompTypes;
        public abstract int UnitType();
        public abstract IUnitConfigBase GetUnitConfig(int typeid);
        protected abstract void RegisterUnitCompTypes();

        public IReadOnlyCollection<System.Type> GetUnitCompTypes() {
            if (mCompTypes != null) {
                return mCompTypes;
            }
            mCompTypes = new List<Type>();
            RegisterUnitCompTypes();
            mCompTypes.Sort(TypeEx.TypeComparator);
            return mCompTypes;
        }

        /// <summary>
        /// Only valid inside RegisterUnitCompTypes; before the first GetUnitCompTypes call the list
        /// is null and Add would throw.
        /// </summary>
        protected void RegisterCompType<T>() where T : UnitComp{
            mCompTypes.Add(typeof(T));
        }
    }
}
