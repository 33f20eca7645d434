/*
 * Builds users from Graph API dictionaries: User reads id and name, leaving absent keys null.
 * UserList creates one User per element of the data array, and a response without data gives an
 * empty list.
 */
using UnityEngine;
using System.Collections.Generic;


namespace FB
{
    public class User
    {
        public User(Dictionary<string, object> ht)
        {
            if (ht.ContainsKey("id"))
            {
                id = ht["id"].ToString();
            }

            if (ht.ContainsKey("name"))
            {
                name = ht["name"].ToString();
            }
        }


        public override string ToString()
        {
            return string.Format("[FB.User \"{0}\" \"{1}\"]", id, name);
        }


        public string id;
        public string name;
    }


    public class UserList : List<User>
    {
        public UserList(Dictionary<string, object> ht)
        {
            if (ht.ContainsKey("data"))
            {
                var data = ht["data"] as List<object>;

                foreach (var o in data)
                {
                    ht = o as Dictionary<string, object>;

                    this.Add(new User(ht));
                }
            }
        }


        /// <summary>
        /// Each entry is padded with a space on both sides, so neighbouring users are separated by
        /// two spaces.
        /// </summary>
        public override string ToString()
        {
            var str = "[FB.UserList";
            foreach (var u in this)
            {
                str += string.Format(" {0} ", u);
            }
            str += "]";
            return str;
        }
    }
}
