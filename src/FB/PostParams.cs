/*
 * Input for CommonFB.Post, where postType picks the Facebook call and the fields it reads. message
 * is used by every type, linkUrl and linkText by the link types, and imageUrl and imageText by the
 * image-link type. photoData is used by both photo types, and photoAlbumId only by PhotoToAlbum.
 */
using UnityEngine;
using Prime31;

namespace FB
{
    public class PostParams
    {
        public override string ToString()
        {
            return string.Format("[FB.PostParams \"{0}\" \"{1}\" \"{2}\" \"{3}\" \"{4}\" \"{5}\" \"{6}\" {7}]",
                            message, linkUrl, linkText, imageUrl, imageText, photoData, photoAlbumId, postType);
        }

        public PostType postType;
        public string message;
        public string linkUrl;
        public string linkText;
        public string imageUrl;
        public string imageText;
        public byte[] photoData;
        public string photoAlbumId;
    }
}
