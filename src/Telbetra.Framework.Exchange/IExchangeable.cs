namespace Telbetra.Framework.Exchange
{
    /// <summary>
    /// An object that converts itself to and from an <see cref="ExchangeItem"/>.
    /// </summary>
    public interface IExchangeable
    {
        void FromExchangeItem(ExchangeItem exchangeItem);
        ExchangeItem ToExchangeItem();
    }
}
