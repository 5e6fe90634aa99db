using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// The default rule: every value once, in random order, before any comes again. Blocked values never come.
    /// </summary>
    public class RandomizerRules
    {
        internal List<int> values;
        private readonly HashSet<int> blocked = new HashSet<int>();
        private readonly List<int> pool = new List<int>();

        public void addBlock(int value)
        {
            blocked.Add(value);
        }

        protected List<int> allowedValues()
        {
            return values.FindAll(v => !blocked.Contains(v));
        }

        internal virtual int next(bool allowRepeats)
        {
            List<int> allowed = allowedValues();
            if (allowRepeats)
                return allowed[Random.Range(0, allowed.Count)];
            pool.RemoveAll(v => blocked.Contains(v));
            if (pool.Count == 0)
                pool.AddRange(allowed);
            int value = pool[Random.Range(0, pool.Count)];
            pool.Remove(value);
            return value;
        }

        /// <summary>
        /// Any value but the one given last; it never runs out.
        /// </summary>
        public class SemiRandom : RandomizerRules
        {
            private int last;
            private bool hasLast;

            internal override int next(bool allowRepeats)
            {
                List<int> allowed = allowedValues();
                if (hasLast && allowed.Count > 1)
                    allowed.Remove(last);
                last = allowed[Random.Range(0, allowed.Count)];
                hasLast = true;
                return last;
            }
        }
    }

    /// <summary>
    /// Gives values of an inclusive range, or indices into a collection, by its rule.
    /// With allowRepeats a value may come again before every value was given.
    /// </summary>
    public class Randomizer
    {
        public RandomizerRules randomRule { get; private set; }
        private readonly bool allowRepeats;

        public Randomizer(int min, int max) : this(new RandomizerRules(), min, max, false)
        {
        }

        public Randomizer(ICollection collection, bool allowRepeats = false) : this(new RandomizerRules(), 0, collection.Count - 1, allowRepeats)
        {
        }

        private Randomizer(RandomizerRules rule, int min, int max, bool allowRepeats)
        {
            rule.values = new List<int>();
            for (int i = min; i <= max; i++)
                rule.values.Add(i);
            randomRule = rule;
            this.allowRepeats = allowRepeats;
        }

        public static Randomizer CreateRandomizer<TRule>(int min, int max) where TRule : RandomizerRules, new()
        {
            return new Randomizer(new TRule(), min, max, false);
        }

        public static Randomizer CreateRandomizer<TRule>(ICollection collection, bool allowRepeats = false) where TRule : RandomizerRules, new()
        {
            return new Randomizer(new TRule(), 0, collection.Count - 1, allowRepeats);
        }

        public int getRandom(bool allowRepeat = false)
        {
            return randomRule.next(allowRepeat || allowRepeats);
        }
    }
}
