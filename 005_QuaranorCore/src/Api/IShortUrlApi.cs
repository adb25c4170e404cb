/*
 * Refit declarations for share links under the cart path. The GET calls build a short URL for a
 * single product, a share list or a product category. The PUT and POST calls on the short path
 * save a message or shorten a raw URL string.
 */
using System;
using System.Collections.Immutable;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reactive.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Refit;
using Splat;
using Quaranor.Core.Models;

namespace Quaranor.Core.Api
{
    public interface IShortUrlApi
    {
        /// <summary>
        /// Query names differ from the parameter names: productId goes out as quaranorId and userId
        /// as sponsorId.
        /// </summary>
        [Get( "/cart/shareable/shareone" )]
        IObservable<ShortUrl> GetShortUrlForProduct( [AliasAs( "quaranorId" )] string productId, [AliasAs( "sponsorId" )] string userId, [AliasAs( "shopperSource" )] string shopperSource, [AliasAs( "targetPlatform" )] string targetPlatform );

        /// <summary>
        /// Takes only the list id; no sponsorId is sent.
        /// </summary>
        [Get( "/cart/shareable/sharelist" )]
        IObservable<ShortUrl> GetShortUrlForProductShareList( [AliasAs( "shareListId" )] long shareListId, [AliasAs( "shopperSource" )] string shopperSource, [AliasAs( "targetPlatform" )] string targetPlatform );

        /// <summary>
        /// As with single products, userId goes out as sponsorId.
        /// </summary>
        [Get( "/cart/shareable/sharecategory" )]
        IObservable<ShortUrl> GetShortUrlForProductCategory( [AliasAs( "categoryId" )] long categoryId, [AliasAs( "sponsorId" )] string userId, [AliasAs( "shopperSource" )] string shopperSource, [AliasAs( "targetPlatform" )] string targetPlatform );

        [Put( "/cart/short/" )]
        IObservable<ShortUrl> SaveShortUrl( Message shortUrlMessage );

        /// <summary>
        /// Uses the same path as SaveShortUrl but as a POST, with the raw URL string as the body.
        /// </summary>
        [Post( "/cart/short/" )]
        IObservable<ShortUrl> CreateLegacyShortUrl( [Body] string url );
    }
}
