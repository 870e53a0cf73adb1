/*
 * Hands out random numbers from Mersenne twister streams kept per RandomSeedType, plus one shared
 * unkeyed twister and a separate System.Random used only for 64-bit values. Keyed streams are
 * built lazily and then persist, so each seed type keeps advancing its own sequence until
 * SetRandomSeed rebuilds it.
 */
using System.Collections.Generic;
using System;
using NPack;
using PRIREREN.Enums;
using UnityEngine;

namespace PRIREREN
{
  public class RandomGenerator
  {
    static RandomGenerator _instance;

    IDictionary<RandomSeedType, MersenneTwister> _randomStreams = new Dictionary<RandomSeedType, MersenneTwister>();
    MersenneTwister _random = new MersenneTwister();
    /// <summary>
    /// The seed is taken from a freshly generated GUID.
    /// </summary>
    System.Random _idRnd = new System.Random(Guid.NewGuid().GetHashCode());

    public RandomGenerator()
    {
    }

    public static RandomGenerator Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = new RandomGenerator();
        }
        return _instance;
      }
    }

    /// <summary>
    /// Int32.MinValue means no seed and builds an unseeded twister. The seed is used only when the
    /// type has no stream yet; an existing stream is returned as is.
    /// </summary>
    MersenneTwister getOrCreateRNG(RandomSeedType rst, int seed)
    {
      MersenneTwister rnd;
      if (!_randomStreams.TryGetValue(rst, out rnd))
      {
        rnd = (seed != Int32.MinValue) ? new MersenneTwister(seed) : new MersenneTwister();
        _randomStreams[rst] = rnd;
      }
      return rnd;
    }

    public MersenneTwister GetRandom(RandomSeedType rst)
    {
      return getOrCreateRNG(rst, Int32.MinValue);
    }

    /// <summary>
    /// Removing first makes getOrCreateRNG build a fresh stream, so the seed takes effect even if
    /// the type was already in use.
    /// </summary>
    public void SetRandomSeed(RandomSeedType rst, int seed)
    {
      _randomStreams.Remove(rst);
      getOrCreateRNG(rst, seed);
    }

    public int Next(RandomSeedType rst, int lessThan)
    {
      return getOrCreateRNG(rst, Int32.MinValue).Next(lessThan);
    }

    public int Next(int lessThan)
    {
      return _random.Next(lessThan);
    }

    /// <summary>
    /// Packs the eight random bytes big-endian: buffer[0] fills the top 8 bits, buffer[7] the
    /// lowest.
    /// </summary>
    public UInt64 GetNonZeroULongValue()
    {
      UInt64 result = 0;
      byte[] buffer = new byte[8];
      _idRnd.NextBytes(buffer);
      result += ((UInt64)buffer[0]) << 56;
      result += ((UInt64)buffer[1]) << 48;
      result += ((UInt64)buffer[2]) << 40;
      result += ((UInt64)buffer[3]) << 32;
      result += ((UInt64)buffer[4]) << 24;
      result += ((UInt64)buffer[5]) << 16;
      result += ((UInt64)buffer[6]) << 8;
      result += buffer[7];
      return result;
    }
  }
}
