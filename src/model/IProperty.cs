/*
 * Read-only value holder, covariant in T, so IProperty<Derived> converts to IProperty<Base>.
 */
namespace ElineApp.model
{
    interface IProperty<out T>
    {
        T Value { get; }
    }
}
