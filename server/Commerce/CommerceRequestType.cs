/*
 * Numbers the commerce request kinds with explicit values from 0 to 10, so each kind keeps a fixed
 * integer code.
 */
namespace Commerce
{
    public enum CommerceRequestType
    {
        GET_SECTIONS = 0,
        GET_ITEMS_FOR_SECTION = 1,
        GET_USER_DATA = 2,
        GET_GEM_COSTS = 3,
        PURCHASE_ITEM = 4,
        PURCHASE_GEMS = 5,
        FINALIZE_GEM_PURCHASE = 6,
        GET_SUBSCRIPTION_COSTS = 7,
        PURCHASE_SUBSCRIPTION = 8,
        FINALIZE_SUBSCRIPTION_PURCHASE = 9,
        REDEEM_PROMO_KEY = 10
    }
} //namespace Commerce
