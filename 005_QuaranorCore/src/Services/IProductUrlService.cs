/*
 * Produces share URLs, as observables, for one product by id, a share list or a product category.
 */
using System;

namespace Quaranor.Core.Services
{
    public interface IProductUrlService
    {
        IObservable<string> GetSingleProductShareUrl( string productQuaranorId );
        
        IObservable<string> GetProductListShareUrl( long shareListId );

        IObservable<string> GetProductCategoryShareUrl( long categoryId );
    }
}
