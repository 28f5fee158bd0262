/*
 * Static random helpers over one shared SRandom, created when the class is first touched. The
 * weighted pickers sum the weights as doubles, scale one random draw by that sum, and walk a
 * running total until it reaches the draw. Variants return an index or an element, skip excluded
 * elements, or take the draw from RandomPoolUtils for a repeatable result. The Range, Next and
 * NextFloat wrappers turn generator exceptions into a logged fallback value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;

namespace GameCommon.Random{
    public static class RandomUtils
    {
        static RandomUtils()
        {
            // Seeded once from GameTime.Time cast to int. The setter is private and nothing below
            // reassigns it, so every helper except GetWeightRandomWithSeed draws from this one
            // sequence.
            Random = SRandom.New((int)(GameTime.Time));
        }

        public static SRandom Random { get; private set; }

        /// <summary>
        /// 权值随机，索引类型的权值随机
        /// 可以按权值 随机出一个索引
        /// </summary>
        public static int GetWeightRandomIndex<TW>(IReadOnlyList<TW> weights) where TW : struct, IComparable<TW>
        {
            // Invalid input returns 0, which callers cannot tell apart from a real pick of index
            // 0; only the error log marks it.
            if (weights == null || weights.Count == 0)
            {
                D.I?.Error($"Invalid input. {weights}, {weights?.Count}");
                return (0);
            }

            //计算总权值
            double weightSum = weights.Sum((w) =>
            {
                return Convert.ToDouble(w);
            });

            //计算一个随机数
            double resultWeight = Random.NextDouble() * weightSum;

            //用随机数逐个减去每个权值，当差小于等于0时，其位置即为命中的权值
            double tempSum = 0;
            // Weights {1, 3, 6} sum to 10, and a draw of 0.35 targets 3.5. The running total
            // passes 1 and then reaches 4 ≥ 3.5, so index 1 is returned. A draw landing exactly on
            // a boundary goes to the earlier slot.
            for (int i = 0; i < weights.Count; i++)
            {
                tempSum += Convert.ToDouble(weights[i]);
                if (tempSum >= resultWeight)
                {
                    return i;
                }
            }

            return (0);
        }

        /// <summary>
        /// 权值随机
        /// 按权值 返回所给的数组中的一个值
        /// </summary>
        /// <typeparam name="TW"> 类型 </typeparam>
        /// <param name="elements"> 所有元素 </param>
        /// <param name="weights"> 所有元素对应的权重 </param>
        public static T GetWeightRandom<T, TW>(IReadOnlyList<T> elements, IReadOnlyList<TW> weights) where TW : struct, IComparable<TW>
        {
            if (elements == null || elements.Count == 0 ||
                weights == null || weights.Count == 0 ||
                elements.Count != weights.Count)
            {
                D.I?.Error($"Invalid input. {elements}, {weights}, {elements?.Count} {weights?.Count}");
                return default(T);
            }

            // Conversion or indexing failures are logged at info level and end in the
            // elements.Last() fallback instead of propagating.
            try
            {
                //计算总权值
                double weightSum = weights.Sum((w) =>
                {
                    return Convert.ToDouble(w);
                });

                //计算一个随机数
                double resultWeight = Random.NextDouble() * weightSum;

                //用随机数逐个减去每个权值，当差小于等于0时，其位置即为命中的权值
                double tempSum = 0;
                for (int i = 0; i < weights.Count; i++)
                {
                    tempSum += Convert.ToDouble(weights[i]);
                    if (tempSum >= resultWeight)
                    {
                        return elements[i];
                    }
                }
            }
            catch(Exception ex)
            {
                D.I?.InfoFormat($"GetWeightRandom Exception elements:{elements} weights:{weights} Exception:{ex}");
            }

            //兜底逻辑
            return elements.Last();
        }

        /// <summary>
        /// 带排除指定
        /// 权值随机
        /// 按权值 返回所给的数组中的一个值
        /// </summary>
        /// <typeparam name="TW"> 类型 </typeparam>
        /// <param name="elements"> 所有元素 </param>
        /// <param name="weights"> 所有元素对应的权重 </param>
        public static T GetWeightRandomWithExcluded<T, TW>(IReadOnlyList<T> elements, IReadOnlyList<TW> weights, IReadOnlyList<T> excluded) where TW : struct, IComparable<TW>
        {
            // Rejects the call when excluded has as many entries as there are weights, judging by
            // count alone. A shorter excluded list that still covers every element passes this
            // check.
            if (elements == null || elements.Count == 0 ||
                weights == null || weights.Count == 0 ||
                elements.Count != weights.Count ||
                excluded == null || excluded.Count == weights.Count)
            {
                D.I?.Error($"Invalid input. {elements}, {weights}, {elements?.Count} {weights?.Count} {excluded?.Count}");
                return default;
            }

            var totalWeights = 0.0;
            var lastSelElement = default(T);
            // The first pass sums only non-excluded weights and remembers the last non-excluded
            // element as the fallback. If everything is excluded, the total is 0 and default(T)
            // comes back.
            for (int i = 0; i < elements.Count; i++) // 计算总的概率
            {
                // Contains on a read-only list is a linear scan with default equality. It runs
                // again in the second loop, so cost grows with elements × excluded.
                if (excluded.Contains(elements[i])) //Excluded
                {
                    continue;
                }

                lastSelElement = elements[i];
                totalWeights += Convert.ToDouble(weights[i]);
            }
            
            //计算一个随机数
            var resultWeight = Random.NextDouble() * totalWeights;

            //用随机数逐个减去每个权值，当差小于等于0时，其位置即为命中的权值
            var tempSum = 0.0;
            // The second pass walks in the same order and skips the same elements. Elements {A, B,
            // C}, weights {2, 5, 3} and excluded {B} give a total of 5, and a draw of 0.5 targets
            // 2.5. A reaches only 2, so C is returned at running total 5.
            for (int i = 0; i < weights.Count; i++)
            {
                if (excluded.Contains(elements[i])) //Excluded
                {
                    continue;
                }
                
                tempSum += Convert.ToDouble(weights[i]);
                if (tempSum >= resultWeight)
                {
                    return elements[i];
                }
            }

            //兜底逻辑
            return lastSelElement;
        }

        /// <summary>
        /// 权值随机
        /// 按权值 返回所给的数组中的一个值
        /// </summary>
        /// <typeparam name="TW"> 类型 </typeparam>
        /// <param name="elements"> 所有元素 </param>
        /// <param name="weights"> 所有元素对应的权重 </param>
        public static T GetWeightRandomWithSeed<T, TW>(int seed, int idx, IReadOnlyList<T> elements, IReadOnlyList<TW> weights) where TW : struct, IComparable<TW>
        {
            if (elements == null || elements.Count == 0 ||
                weights == null || weights.Count == 0 ||
                elements.Count != weights.Count)
            {
                D.I?.Error($"Invalid input. {elements}, {weights}, {elements?.Count} {weights?.Count}");
                return default(T);
            }

            // Same walk as GetWeightRandom, but the draw comes from
            // RandomPoolUtils.GetRandomFloatByIndex. Equal seed, idx and weights therefore always
            // pick the same element and leave the shared Random untouched.
            try
            {
                //计算总权值
                double weightSum = weights.Sum((w) =>
                {
                    return Convert.ToDouble(w);
                });

                //计算一个随机数
                double resultWeight = RandomPoolUtils.GetRandomFloatByIndex(seed, idx) * weightSum;

                //用随机数逐个减去每个权值，当差小于等于0时，其位置即为命中的权值
                double tempSum = 0;
                for (int i = 0; i < weights.Count; i++)
                {
                    tempSum += Convert.ToDouble(weights[i]);
                    if (tempSum >= resultWeight)
                    {
                        return elements[i];
                    }
                }
            }
            catch(Exception ex)
            {
                D.I?.InfoFormat($"GetWeightRandomWithSeed Exception seed:{seed} idx:{idx} Exception:{ex}");
            }

            //兜底逻辑
            return elements.Last();
        }
        
        /// <summary>
        /// Each wrapper below logs any exception from SRandom at info level and returns a fallback
        /// (min, or 0f) instead of rethrowing, so a failing range quietly yields min.
        /// </summary>
        public static int Range(int min, int max)
        {
            try
            {
                return Random.Range(min, max);
            }
            catch(Exception ex)
            {
                D.I?.InfoFormat($"Random.Range Exception min:{min} max:{max} Exception:{ex}");
                return min;
            }
        }

        public static float Range(float min, float max)
        {
            try
            {
                return Random.Range(min, max);
            }
            catch(Exception ex)
            {
                D.I?.InfoFormat($"Random.Range Exception min:{min} max:{max} Exception:{ex}");
                return min;
            }
        }

        public static int Next(int min, int max)
        {
            try
            {
                return Random.Next(min, max);
            }
            catch (Exception ex)
            {
                D.I?.InfoFormat($"Random.Next Exception min:{min} max:{max} Exception:{ex}");
                return min;
            }
        }

        public static float Next(float min, float max)
        {
            try
            {
                return Random.Next(min, max);
            }
            catch (Exception ex)
            {
                D.I?.InfoFormat($"Random.Next Exception min:{min} max:{max} Exception:{ex}");
                return min;
            }
            
        }

        public static float NextFloat()
        {
            try
            {
                return Random.NextFloat();
            }
            catch (Exception ex)
            {
                D.I?.InfoFormat($"Random.NextFloat Exception Exception:{ex}");
                return 0f;
            }
        }

        /// <summary>
        /// Draws through NextFloat, exactly like NextFloat above, and returns float precision.
        /// </summary>
        public static float NextDouble()
        {
            try
            {
                return Random.NextFloat();
            }
            catch (Exception ex)
            {
                D.I?.InfoFormat($"Random.NextDouble Exception Exception:{ex}");
                return 0f;
            }
        }
    }
}
