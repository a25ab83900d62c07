/*
 * Maps game events to sound clip IDs.
 */
using UnityEngine;

public static class SoundIDs {
	// SFX:
	public static string LinesFilled(int _lines) {
		// Only 1 to 4 map to their own ID; any other count, even 0, gives LinesFilled5.
		switch(_lines) {
		case 1: return "LinesFilled1";
		case 2: return "LinesFilled2";
		case 3: return "LinesFilled3";
		case 4: return "LinesFilled4";
		default: return "LinesFilled5";
		}
	}

	public static string BlockPlaced(Block _block) {
		return "BlockPlaced";
	}
}
