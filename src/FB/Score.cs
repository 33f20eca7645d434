/*
 * Builds scores from a Graph API response dictionary: ScoreList walks the data array and makes a
 * Score from each element. Score reads score and the nested user's id and name, and missing keys
 * leave fields at 0 or null.
 */
using UnityEngine;
using System.Collections.Generic;


namespace FB
{
    public class Score
    {
        public Score(Dictionary<string, object> ht)
        {
            if (ht.ContainsKey("score"))
            {
                // The value is parsed from its text form, so the number 42 and the string "42"
                // both give 42, while text that is not an integer makes int.Parse throw.
                val = int.Parse(ht["score"].ToString());
            }

            if (ht.ContainsKey("user"))
            {
                // The parameter is reused to point at the nested user dictionary; the cast throws
                // if user holds anything else.
                ht = (Dictionary<string, object>)ht["user"];

                if (ht.ContainsKey("id"))
                {
                    userId = ht["id"].ToString();
                }

                if (ht.ContainsKey("name"))
                {
                    userName = ht["name"].ToString();
                }
            }
        }


        public override string ToString()
        {
            return string.Format("[FB.Score \"{0}\" \"{1}\" {2}]", userId, userName, val);
        }


        public int val;
        public string userId;
        public string userName;
    }

	
    public class ScoreList : List<Score>
    {
        public ScoreList(Dictionary<string, object> ht)
        {
            if (ht.ContainsKey("data"))
            {
                // data is expected to be a List<object>, and each element is passed to Score as a
                // dictionary.
                var data = ht["data"] as List<object>;

                foreach (var o in data)
                {
                    ht = o as Dictionary<string, object>;

                    this.Add(new Score(ht));
                }
            }
        }


        public override string ToString()
        {
            var str = "[FB.ScoreList";
            foreach (var s in this)
            {
                str += string.Format(" {0} ", s);
            }
            str += "]";
            return str;
        }
    }
}
