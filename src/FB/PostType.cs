/*
 * Post forms: a message, optionally with a link and an image link, or a photo, optionally to an
 * album.
 */
namespace FB
{
	public enum PostType
	{
		Message,
		MessageWithLink,
		MessageWithLinkAndLinkToImage,
		Photo,
		PhotoToAlbum,
	}
}
