using System;

namespace SyvaBex.Common {
	/// <summary>Provides a single way to have a random generator</summary>
	/// <remarks>This class let us forget about the new(1) parameter that is most tested shoud we create a second instance on the same ms</remarks>
	internal class Randomizer {
		private static Randomizer current;
		private Random random;

		/// <summary>Gets a single static instance of Random class</summary>
		public static Randomizer Current {
			get {
				// Created on first access and reused afterwards.
				if (current == null) {
					current = new Randomizer();
				}
				return current;
			}
		}

		/// <summary>Builds the random generator</summary>
		public Randomizer() {
			// A fixed seed gives the same sequence on every run.
			const int seed = 1;
			random = new Random(seed);
		}
	}
}
