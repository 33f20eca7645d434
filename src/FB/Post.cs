/*
 * Result of CommonFB.Post; pictureId is filled only when the response held both post_id and id.
 */
using UnityEngine;

namespace FB
{
    public class Post
    {
        public override string ToString()
        {
            return string.Format("[FB.Post \"{0}\" \"{1}\"]", postId, pictureId);
        }

        public string postId;
        public string pictureId;
    }
}
