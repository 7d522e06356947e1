using System;
using UnityEngine;

/// <summary>
/// Well512 random generator.
/// </summary>

public class Well512
{
	/// <summary>
	/// Sixteen 32-bit words of state shared by all callers, since every member is static.
	/// </summary>
	static uint[] state = new uint[16];
	static uint index = 0;

	/// <summary>
	/// Initialize the generator.
	/// </summary>

	static Well512 ()
	{
		// Seeded from the clock's tick count once per process, so two runs started in the same
		// tick share a sequence.
		var r = new System.Random((int)System.DateTime.Now.Ticks);
		for (int i = 0; i < 16; ++i) state[i] = (uint)r.Next();
	}

	/// <summary>
	/// Get an integer between the min and max now.
	/// </summary>

	static internal uint Next (int minValue, int maxValue)
	{
		// Range is minValue inclusive to maxValue exclusive; maxValue equal to minValue divides by
		// zero. Example: (5, 8) gives 5, 6 or 7.
		return (uint)((Next() % (maxValue - minValue)) + minValue);
	}

	/// <summary>
	/// Get an integer between 0 and the max value specified.
	/// </summary>

	static public uint Next (uint maxValue) { return Next() % maxValue; }

	/// <summary>
	/// Get a random value.
	/// </summary>

	static public uint Next ()
	{
		uint a, b, c, d;

		a = state[index];
		c = state[(index + 13) & 15];
		b = a ^ c ^ (a << 16) ^ (c << 15);
		c = state[(index + 9) & 15];
		c ^= (c >> 11);
		a = state[index] = b ^ c;
		d = a ^ ((a << 5) & 0xDA442D24);
		// Adding 15 and masking with 15 steps index back by one, wrapping 0 to 15.
		index = (index + 15) & 15;
		a = state[index];
		state[index] = a ^ b ^ d ^ (a << 2) ^ (b << 18) ^ (c << 28);
		return state[index];
	}
}
