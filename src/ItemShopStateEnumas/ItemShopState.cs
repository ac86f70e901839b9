/*
 * An internal ItemShopState in its own namespace, numbered 0 to 2, without flags.
 */
namespace ItemShopStateEnumas
{
	enum ItemShopState {
		Available = 0,
		NotAvailable = 1,
		Locked = 2
	}
}
