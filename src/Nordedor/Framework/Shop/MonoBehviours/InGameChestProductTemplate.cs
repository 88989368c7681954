namespace Nordedor.Framework.Shop.MonoBehviours
{
}
