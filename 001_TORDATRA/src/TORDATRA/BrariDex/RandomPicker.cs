using System;
using System.Collections.Generic;

namespace TORDATRA.BrariDex
{
    /// <summary>
    /// Picks one item of a list, each with the same chance.
    /// </summary>
    public static class RandomPicker
    {
        public static T Pick<T>(IList<T> items)
        {
            return items[UnityEngine.Random.Range(0, items.Count)];
        }
    }

    /// <summary>
    /// Picks one item of a list with a chance proportional to its weight. The index is -1 and the
    /// item default when the list is empty or its weights sum to zero.
    /// </summary>
    public static class WeightedPicker
    {
        public static T Pick<T>(IList<T> items, Func<int, IList<T>, float> weight, out int index)
        {
            index = -1;

            float totalWeight = 0f;
            for (int i = 0; i < items.Count; i++)
            {
                totalWeight += weight(i, items);
            }

            if (totalWeight <= 0f)
            {
                return default(T);
            }

            // Walks the weights until the random value falls inside one; items of weight zero are
            // never picked, and the last weighted item takes what rounding leaves over.
            float value = UnityEngine.Random.Range(0f, totalWeight);
            for (int i = 0; i < items.Count; i++)
            {
                float w = weight(i, items);
                if (w <= 0f)
                {
                    continue;
                }

                index = i;
                if (value < w)
                {
                    break;
                }
                value -= w;
            }

            return items[index];
        }
    }
}
