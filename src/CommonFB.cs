/*
 * Implements the FBSystem operations that go through the Prime31 Facebook singleton: graph
 * requests, posts, and server checks of session validity and permissions. Graph and post calls run
 * only when settings.babysitter is set or IsSessionValid, which subclasses supply, returns true.
 * Each marks its operation as begun through a BEGIN helper. It then hands Facebook a callback that
 * turns the (error, result) pair into success or failure and finishes through the END helper. The
 * boolean returned only says whether the call was started.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;


public abstract class CommonFB : FBSystem
{
    protected CommonFB()
    {
    }


    /// <summary>
    /// settings is read before the session check, so it must be assigned before any call; when the
    /// guard fails, false is returned and the completion action is never called.
    /// </summary>
    public override bool GraphRequest(string request, FB.RequestType requestType, Dictionary<string, object> parameters, System.Action<bool, string, object> onCompletionAction)
    {
        var result = settings.babysitter || this.IsSessionValid();
        if (result)
        {
            GRAPH_REQUEST_BEGIN(request, requestType, parameters, onCompletionAction);

            // The callback's string is an error text: success needs a null error and a non-null
            // result, while a null result with no error still fails, passing a null message.
            var action = new System.Action<string, object>((s, obj) =>
            {
                if (s == null && obj != null)
                {
                    GRAPH_REQUEST_END(true, string.Empty, obj);
                }
                else
                {
                    GRAPH_REQUEST_END(false, s, null);
                }
            });

            // Any request type other than Post or Put is sent as GET.
            var method = HTTPVerb.GET;
            if (requestType == FB.RequestType.Post)
            {
                method = HTTPVerb.POST;
            }
            else if (requestType == FB.RequestType.Put)
            {
                method = HTTPVerb.PUT;
            }

            // Null parameters select the graphRequest overload without a parameter dictionary.
            if (parameters == null)
            {
                Facebook.instance.graphRequest(request, method, action);
            }
            else
            {
                Facebook.instance.graphRequest(request, method, parameters, action);
            }
        }
        return result;
    }


    public override bool Post(FB.PostParams postParams, System.Action<bool, string, FB.Post> onCompletionAction)
    {
        var result = settings.babysitter || this.IsSessionValid();
        if (result)
        {
            POST_BEGIN(postParams, onCompletionAction);

            var action = new System.Action<string, object>((s, obj) =>
            {
                // The result is read as a dictionary. With post_id present, that value becomes
                // postId and id becomes pictureId; otherwise id alone becomes postId. For example,
                // {post_id: "1_2", id: "3"} gives postId "1_2" and pictureId "3", and {id: "5"}
                // gives postId "5".
                if (s == null && obj != null)
                {
                    var dictionary = obj as Dictionary<string, object>;
                    Utils.logObject(dictionary);
                    var post = new FB.Post();
                    if (dictionary.ContainsKey("post_id"))
                    {
                        post.postId = dictionary["post_id"].ToString();
                        if (dictionary.ContainsKey("id"))
                        {
                            post.pictureId = dictionary["id"].ToString();
                        }
                    }
                    else if (dictionary.ContainsKey("id"))
                    {
                        post.postId = dictionary["id"].ToString();
                    }                    
                    POST_END(true, string.Empty, post);
                }
                else
                {
                    POST_END(false, s, null);                    
                }
            });

            var pp = postParams;
            // A postType outside these five cases starts no Facebook call, so the callback never
            // runs and Post stays marked in progress.
            switch (pp.postType)
            {
                case FB.PostType.Message:
                    Facebook.instance.postMessage(postParams.message, action);
                    break;
                case FB.PostType.MessageWithLink:
                    Facebook.instance.postMessageWithLink(pp.message, pp.linkUrl, pp.linkText, action);
                    break;
                case FB.PostType.MessageWithLinkAndLinkToImage:
                    Facebook.instance.postMessageWithLinkAndLinkToImage(pp.message, pp.linkUrl, pp.linkText, pp.imageUrl, pp.imageText, action);
                    break;
                case FB.PostType.Photo:
                    Facebook.instance.postImage(pp.photoData, pp.message, action);
                    break;
                case FB.PostType.PhotoToAlbum:
                    Facebook.instance.postImageToAlbum(pp.photoData, pp.message, pp.photoAlbumId, action);
                    break;
            }
        }
        return result;
    }


    /// <summary>
    /// Unlike the guarded calls, this contacts the server without a session check; the caller's
    /// action is required because the END helper invokes it directly.
    /// </summary>
    public override void CheckSessionValidityOnServer(System.Action<bool> onCompletionAction)
    {
        CHECK_SESSION_VALIDITY_ON_SERVER_BEGIN();

        var action = new System.Action<bool>((b) =>
        {
            CHECK_SESSION_VALIDITY_ON_SERVER_END(b, onCompletionAction);
        });

        Facebook.instance.checkSessionValidityOnServer(action);
    }


    /// <summary>
    /// The error string and permission list from the server reach the caller unchanged.
    /// </summary>
    public override void GetSessionPermissionsOnServer(System.Action<string, List<string>> onCompletionAction)
    {
        GET_SESSION_PERMISSIONS_ON_SERVER_BEGIN();

        var action = new System.Action<string, List<string>>((s, list) =>
        {
            GET_SESSION_PERMISSIONS_ON_SERVER_END(s, list, onCompletionAction);
        });

        Facebook.instance.getSessionPermissionsOnServer(action);
    }
}
