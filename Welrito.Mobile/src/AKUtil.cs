/*
 * Turns parsed score data into values the mobile app uses: clefs, vertical note positions, the
 * accidental to print for a note, and the session settings built from a track. GetScorePosition
 * gives the position that GetAccidental compares against earlier accidentals in the bar and
 * against the key signature, using IsKeyPosEqual to match the same step in any octave.
 * CreateSessionInfo and GetCalibrationStorageKey both work with WelritoSessionInfo, and the key
 * depends on the session's minimum detect frequency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welrito.Mobile.FontMapping.Types;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.ScoresParser.Lib;
using Welrito.ScoresParser.Lib.Domain;
using Clef = Welrito.Mobile.FontMapping.Types.Clef;

namespace Welrito.Mobile
{
	public static class AKUtil
	{
		public static Clef MapClef(ClefInfo clefInfo)
		{
			switch (clefInfo)
			{
				case ClefInfo.TREBLE:
					return Clef.TREBLE;
				case ClefInfo.BASS:
					return Clef.BASS;
				// Any clef other than treble or bass is drawn as treble.
				default:
					return Clef.TREBLE;
			}
		}

		public static int GetScorePosition(int octave, char step, Clef clef)
		{
			var allScorePositions = new[] { 'C', 'D', 'E', 'F', 'G', 'A', 'B' };
			// A step outside C to B gives -1 here, one below C.
			var stepInt = Array.IndexOf(allScorePositions, step);

			// Seven steps per octave, counted from octave 4 and shifted down by 5: E4 gives 0*7 +
			// 2 - 5 = -3, and B4 gives 6 - 5 = 1.
			var pos = (octave - 4) * 7 + stepInt - 5;

			switch (clef)
			{
				case Clef.TREBLE:
					return pos;
				case Clef.BASS:
					// The same note sits 12 positions higher on the bass staff: E4 gives -3 + 12 =
					// 9.
					return pos + 12;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		public static Accidental? GetAccidental(
			(Accidental accidental, int pos)[] keySignature,
			int pitchAlter, int pos, IList<(Accidental accidental, int pos)> alreadyPresentAccidentals)
		{
			Accidental accidental;

			// Determine Accidental from pitchAlter
			switch (pitchAlter)
			{
				case 1:
					accidental = Accidental.SHARP;
					break;
				case 2:
					accidental = Accidental.DOUBLE_SHARP;
					break;
				case -1:
					accidental = Accidental.FLAT;
					break;
				case -2:
					accidental = Accidental.DOUBLE_FLAT;
					break;
				case 0:
					accidental = Accidental.NEUTRAL;
					break;
				default:
					// Alterations beyond two sharps or two flats get no accidental.
					return null;
			}

			// Check already present accidentals
			// Reverse -> check latest first.
			foreach (var alreadyPresentAccidental in alreadyPresentAccidentals.Reverse())
			{
				// Only an exact position match counts here, so the same step in another octave is
				// not affected by an earlier accidental.
				if (alreadyPresentAccidental.pos == pos)
				{
					if (alreadyPresentAccidental.accidental == accidental)
					{
						return null;
					}

					// A different accidental at the same position overrides the earlier one, so it
					// is shown even if it is NEUTRAL.
					return accidental;
				}
			}

			// Check for key signature
			var accidentalPresentInKeysignature = false;

			foreach (var signaturePos in keySignature)
			{
				// Key signature entries match in any octave, and only the first match is used.
				if (IsKeyPosEqual(signaturePos.pos, pos))
				{
					accidentalPresentInKeysignature = true;

					if (signaturePos.accidental == accidental)
					{
						return null;
					}

					break;
				}
			}

			// NEUTRAL only when it normally is not contained in the key signature
			// eg. in "C"
			if (accidental == Accidental.NEUTRAL && !accidentalPresentInKeysignature)
			{
				return null;
			}

			return accidental;
		}

		public static bool IsKeyPosEqual(int pos1, int pos2)
		{
			// In C#, % keeps the sign of the dividend, so -3 % 7 is -3; adding 7 gives 4, which
			// matches position 4.
			pos1 %= 7;
			if (pos1 < 0)
			{
				pos1 += 7;
			}

			pos2 %= 7;
			if (pos2 < 0)
			{
				pos2 += 7;
			}

			return pos1 == pos2;
		}

		public static string GetCalibrationStorageKey(WelritoSessionInfo sessionInfo)
		{
			// Each minimum detect frequency gets its own stored calibration delay.
			return "CalibrationDelayInMilliseconds" + "-" + sessionInfo.MinDetectFrequency;
		}

		public static WelritoSessionInfo CreateSessionInfo(
			double pitch, Track track, GeneralTrack generalTrack, int bpm)
		{
			// The beat length comes from the time signature's denominator and numerator; for
			// example, 6/8 gives ValueOf("half", 1). Unlisted numerators and denominators fall
			// back to a quarter.
			Duration beatDuration;
			switch (generalTrack.BeatDurationDenominator)
			{
				case 8:
					switch (generalTrack.BeatDurationNumerator)
					{
						case 1:
							beatDuration = Duration.ValueOf("eighth", 0);
							break;
						case 3:
							beatDuration = Duration.ValueOf("quarter", 1);
							break;
						case 6:
							beatDuration = Duration.ValueOf("half", 1);
							break;
						default:
							beatDuration = Duration.ValueOf("quarter", 1);
							break;
					}

					break;
				case 4:
					switch (generalTrack.BeatDurationNumerator)
					{
						case 1:
							beatDuration = Duration.ValueOf("quarter", 0);
							break;
						case 2:
							beatDuration = Duration.ValueOf("half", 0);
							break;
						case 3:
							beatDuration = Duration.ValueOf("half", 1);
							break;
						default:
							beatDuration = Duration.ValueOf("quarter", 0);
							break;
					}

					break;
				case 2:
					beatDuration = Duration.ValueOf("half", 0);
					break;
				default:
					beatDuration = Duration.ValueOf("quarter", 0);
					break;
			}

			return new WelritoSessionInfo
			{
				Bpm = bpm,
				InstrumentPitch = pitch,
				InstrumentTransposition = track.Instrument.Transposition,
				SessionId = track.Instrument.Name + "-" + track.InternalName,
				NumberOfPreBeats = generalTrack.NumberOfPreBeats,
				PitchRecordsPerBeat = (int)Math.Pow(2, 6),
				SampleRate = 44100,
				MinDetectFrequency = (float)track.TrackParameterSet.MinDetectFrequency,
				MaxDetectFrequency = (float)track.TrackParameterSet.MaxDetectFrequency,
				TrackId = track.Id,
				BeatDuration = beatDuration,
			};
		}
	}
}
