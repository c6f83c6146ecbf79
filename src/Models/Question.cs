/*
 * Holds one quiz question read from JSON, together with the logic tied to it: checking an answer,
 * sorting the four options into length classes for layout, and the two lifelines. Options are
 * addressed by position, so options needs at least four entries or the OptionA–OptionD accessors
 * throw. The correct answer is matched to an option by comparing its text. HideFifty and CommHelp
 * both return positions or values indexed 0 to 3 in option order, A to D.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeARich.Models
{
	public record Question
	{
		public string question { get; set; }
		public List<string> options { get; set; }
        public string OptionA => options[0];
        public string OptionB => options[1];
        public string OptionC => options[2];
        public string OptionD => options[3];
        /// <summary>
        /// True when any option has 15 or more characters. The three size flags overlap, since
        /// every long set is also medium, so a view should test long first.
        /// </summary>
        public bool AreLongAnswers 
		{ 
			get
			{
				if(OptionA.Length >= 15 || OptionB.Length >= 15 || OptionC.Length >= 15 || OptionD.Length >= 15)
				{
					return true;
				}

				return false;
			}
		}

        public bool AreMediumAnswers
        {
            get
            {
                if (OptionA.Length >= 11 || OptionB.Length >= 11 || OptionC.Length >= 11 || OptionD.Length >= 11)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// True only when every option is at most 10 characters long.
        /// </summary>
        public bool AreShortAnswers
        {
            get
            {
				if(AreLongAnswers || AreMediumAnswers) { return false; }

                return true;
            }
        }
        public string correct_answer { get; set; }
		public bool CheckAnswer(string option)
		{
			// String.Compare is culture-aware and case-sensitive, unlike the ordinal String.Equals
			// used elsewhere in this record.
			return String.Compare(option, correct_answer) == 0;
		}

		/// <summary>
		/// Collects the options whose text differs from correct_answer, shuffles them by random
		/// Guid keys and keeps two, then maps each back to its position by text. Example: options
		/// x, y, z, w with correct answer z leave x, y, w; if the shuffle puts w first and x
		/// second, the result is (3, 0). At least two wrong options are needed. If two options
		/// share a text, both map to the first position holding it.
		/// </summary>
		public (int, int) HideFifty()
		{
			List<string> incorrect_options = new List<string>();
			foreach(var o in options) 
			{
				if (!String.Equals(o, correct_answer))
				{
					incorrect_options.Add(o);
				}
			}
			incorrect_options = incorrect_options.OrderBy(a => Guid.NewGuid()).Take(2).ToList();
			(int, int) result = new(); 
			if(String.Equals(incorrect_options[0], OptionA)) 
			{ 
				result.Item1 = 0;
			}
			else
			{
				if (String.Equals(incorrect_options[0], OptionB))
				{
					result.Item1 = 1;
				}
				else
				{
					if (String.Equals(incorrect_options[0], OptionC))
					{
						result.Item1 = 2;
					}
					else
					{
						result.Item1 = 3;
					}
				}
			}

            if (String.Equals(incorrect_options[1], OptionA))
            {
                result.Item2 = 0;
            }
            else
            {
                if (String.Equals(incorrect_options[1], OptionB))
                {
                    result.Item2 = 1;
                }
                else
                {
                    if (String.Equals(incorrect_options[1], OptionC))
                    {
                        result.Item2 = 2;
                    }
                    else
                    {
                        result.Item2 = 3;
                    }
                }
            }

            return result;
        }

		/// <summary>
		/// Simulates an audience vote. Three random cut points from 0 to 100 are sorted between the
		/// ends 0 and 100, and the gaps between them split 100 into four shares that always sum to
		/// 100. The largest share goes to the correct option's slot, and the rest keep their order
		/// in the other slots. Example: cuts 20, 50 and 55 give gaps 20, 30, 5 and 45; with B
		/// correct the result is 20, 45, 30, 5.
		/// </summary>
		public int[] CommHelp() 
		{
			Random r = new Random();
			int[] numbers = new int[5];
			numbers[0] = 0;
            numbers[4] = 100;
            for (int i = 1; i < 4;  i++)
			{
				numbers[i] = r.Next(0,101);
			}
			Array.Sort(numbers);
			int[] difference = new int[4];
			for (int i = 0; i < 4; i++)
			{
				difference[i] = numbers[i + 1] - numbers[i];
			}

			int[] shares = new int[4];
			int maxDiff = difference.Max();
			int[] otherDifference = new int[3];
			int counter = 0;
			for(int i = 0; i < 4; i++)
			{
				// Only the first largest share is skipped, so a tie keeps the other one.
				if (i != Array.IndexOf(difference, maxDiff))
				{
					otherDifference[counter] = difference[i];
					counter++;
				}
			}

			if (String.Equals(correct_answer, OptionA))
			{
				shares[0] = maxDiff;
				shares[1] = otherDifference[0];
				shares[2] = otherDifference[1];
				shares[3] = otherDifference[2];
			}
			else
			{
				if (String.Equals(correct_answer, OptionB))
				{
					shares[0] = otherDifference[0];
					shares[1] = maxDiff;
					shares[2] = otherDifference[1];
					shares[3] = otherDifference[2];
				}
				else
				{
					if(String.Equals(correct_answer, OptionC))
					{
						shares[0] = otherDifference[0];
						shares[1] = otherDifference[1];
						shares[2] = maxDiff;
						shares[3] = otherDifference[2];
					}
					else 
					{
						shares[0] = otherDifference[0];
						shares[1] = otherDifference[1];
						shares[2] = otherDifference[2];
						shares[3] = maxDiff;
					}
				}
			}

			return shares;
		}
	}
}
