/*
 * Models a currency as a member ID, an XBRL unit and an ISO code. It supplies the sorted ISO 4217
 * codes from CurrencyRepository and the currencies mapped in the database. GetDatabaseCurrencies
 * yields a placeholder first, then each unit with the "iso4217:" prefix, sorted by unit text.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.DPM.DTO.Repository.Repositories;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using System.Data;

namespace VELMELIN.RTP.WPF.Helpers;

public class Currency : ICurrency
{
    public Currency(int? memberID, string xBRLUnit, string iSOCode)
    {
        MemberID = memberID;
        XBRLUnit = xBRLUnit;
        ISOCode = iSOCode;
    }

    public static Currency NullCurrency()
    {
        // Has no member ID and an empty unit; the database list yields it first.
        return new Currency(null, string.Empty, "<no value>");
    }

    public int? MemberID
    {
        get;
    }

    public string XBRLUnit
    {
        get;
    }

    public string ISOCode
    {
        get;
    }
}

public class CurrenciesHelper
{
    public IEnumerable<string> GetCurrencies()
    {
        return
        [
            .. CurrencyRepository.Iso4217Currencies.OrderBy(x => x),
        ];
    }

    public static IEnumerable<ICurrency> GetDatabaseCurrencies(IDatabase database)
    {
        // This is an iterator, so the query runs on the first MoveNext and runs again for every
        // new enumeration.
        var databaseCurrencies = GetMemberToUnitMapping(database).OrderBy(currency => currency.Value);
        var prefix = "iso4217:";
        yield return Currency.NullCurrency();
        foreach (var currencyInfo in databaseCurrencies)
        {
            if (currencyInfo.Value.StartsWith(prefix))
            {
                // Replace removes the prefix, so "iso4217:EUR" gives ISO code "EUR".
                yield return new Currency(currencyInfo.Key, currencyInfo.Value, currencyInfo.Value.Replace(prefix, string.Empty));
            }
        }
    }

    private static Dictionary<int, string> GetMemberToUnitMapping(IDatabase database)
    {
        using IDbCommand command = database.CreateCommand();
        command.CommandText = "SELECT * FROM vwMemberCurrencyMapping";
        using IDataReader reader = command.ExecuteReader();
        var results = new Dictionary<int, string>();
        while (reader.Read())
        {
            // Rows with a null unit are skipped. Column 0 must be an integer member ID, and a
            // repeated ID makes Add throw.
            if (reader[1] is not DBNull)
            {
                var memberId = reader.GetInt32(0);
                var distinctUnit = reader.GetString(1);
                results.Add(memberId, distinctUnit);
            }
        }

        return results;
    }
}
