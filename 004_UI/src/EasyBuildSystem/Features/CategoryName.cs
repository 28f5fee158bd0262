/*
 * Wraps a category name string so that it converts to and compares with plain strings and
 * FurnitureCategory enum values. Enum values become names through a cache keyed by the enum's
 * integer value. Names become enum values again through a second cache, which is built on first
 * use from every enum member. All equality checks compare the stored name as an ordinal string,
 * and the hash matches the hash of that string.
 */
using System;
using System.Collections.Generic;

namespace EasyBuildSystem.Features
{
    public struct CategoryName
    {
        /// <summary>
        /// The only instance state. It is null in a default-constructed value, which IsValid
        /// reports as not valid and FurnitureCategory maps to none.
        /// </summary>
        private string mCategory;
        /// <summary>
        /// Cache of enum name strings keyed by the enum's integer value, with one entry added for
        /// each distinct value the first time it is converted.
        /// </summary>
        private static Dictionary<int, string> mCategoryNameDic = new Dictionary<int, string>();
        /// <summary>
        /// Name-to-enum lookup, left null until GetFurnitureCategory first runs.
        /// </summary>
        private static Dictionary<string, FurnitureCategory> mCategoryEnumDic;

        /// <summary>
        /// Returns category.ToString() but stores it, so repeated conversions reuse one string
        /// instead of formatting the enum again.
        /// </summary>
        private static string GetCategoryName(FurnitureCategory category)
        {
            var hashCode = (int)category;
            if (mCategoryNameDic.TryGetValue(hashCode, out var name))
            {
                return name;
            }

            name = category.ToString();
            mCategoryNameDic.Add(hashCode, name);
            return name;
        }

        private static FurnitureCategory GetFurnitureCategory(string category)
        {
            if (mCategoryEnumDic == null)
            {
                mCategoryEnumDic = new Dictionary<string, FurnitureCategory>();
                foreach (FurnitureCategory val in Enum.GetValues(typeof(FurnitureCategory)))
                {
                    // TryAdd keeps the first member when two members share a value. GetValues then
                    // yields that value twice with the same name, and Add would throw.
                    mCategoryEnumDic.TryAdd(val.ToString(), val);
                }
            }

            // Null, or any name that doesn't exactly match an enum member (the match is
            // case-sensitive), gives none. For example, "floor" gives floor, but "Floor" gives
            // none.
            return category == null ? FurnitureCategory.none : mCategoryEnumDic.GetValueOrDefault(category, FurnitureCategory.none);
        }

        public FurnitureCategory FurnitureCategory => GetFurnitureCategory(mCategory);

        /// <summary>
        /// Stores the string as given, without checking it against the enum, so any name, including
        /// null or empty, is accepted.
        /// </summary>
        public static implicit operator CategoryName(string name)
        {
            return new CategoryName()
            {
                mCategory = name,
            };
        }

        /// <summary>
        /// Goes through the name cache. FurnitureCategory.floor becomes a value holding "floor",
        /// which then compares equal to the string "floor".
        /// </summary>
        public static implicit operator CategoryName(FurnitureCategory name)
        {
            var category = GetCategoryName(name);
            return new CategoryName()
            {
                mCategory = category,
            };
        }

        public static implicit operator string(CategoryName v)
        {
            return v.mCategory;
        }

        public static bool operator ==(CategoryName a, string b)
        {
            return a.mCategory == b;
        }

        public static bool operator !=(CategoryName a, string b)
        {
            return a.mCategory != b;
        }

        public static bool operator ==(CategoryName a, FurnitureCategory b)
        {
            var c = GetCategoryName(b);
            // Ordinal comparison, so the match is exact and case-sensitive, and a null name never
            // equals an enum member.
            return string.CompareOrdinal(a.mCategory, c) == 0;
        }


        public static bool operator ==(FurnitureCategory a, CategoryName b)
        {
            var c = GetCategoryName(a);

            return string.CompareOrdinal(b.mCategory, c) == 0;
        }

        public static bool operator ==(CategoryName a, CategoryName b)
        {
            return a.mCategory == b.mCategory;
        }

        public static bool operator !=(CategoryName a, FurnitureCategory b)
        {
            var c = GetCategoryName(b);

            return string.CompareOrdinal(a.mCategory, c) != 0;
        }


        public static bool operator !=(FurnitureCategory b, CategoryName a)
        {
            var c = GetCategoryName(b);

            return string.CompareOrdinal(a.mCategory, c) != 0;
        }

        public static bool operator !=(CategoryName a, CategoryName b)
        {
            return string.CompareOrdinal(a.mCategory, b.mCategory) != 0;
        }

        /// <summary>
        /// Accepts another CategoryName or a plain string holding the same name. Any other type,
        /// including a boxed FurnitureCategory, returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CategoryName name)
            {
                return name == this;
            }

            if (obj is string name2)
            {
                return name2 == mCategory;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Uses the string's hash so that it stays consistent with Equals. A null name hashes
            // to 0.
            return mCategory?.GetHashCode() ?? 0;
        }

        public override string ToString()
        {
            return mCategory;
        }

        /// <summary>
        /// False for both null and empty names, so a default value is invalid.
        /// </summary>
        public bool IsValid()
        {
            return !string.IsNullOrEmpty(mCategory);
        }
    }
}
