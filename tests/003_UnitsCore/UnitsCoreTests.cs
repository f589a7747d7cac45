using EVRINO.Units_Core;

namespace EVRINO.Belsatix.Tests.UnitsCore;

public class UnitsCoreTests
{
    [Fact]
    public void ToInt_Nullable_gives_null_for_what_cannot_be_read()
    {
        Assert.Equal(42, EVRINO_Convert.ToInt_Nullable("42"));
        Assert.Equal(7, EVRINO_Convert.ToInt_Nullable((object)7L));
        Assert.Null(EVRINO_Convert.ToInt_Nullable("  "));
        Assert.Null(EVRINO_Convert.ToInt_Nullable("12.0"));
        Assert.Null(EVRINO_Convert.ToInt_Nullable((object?)null!));
        Assert.Throws<ArgumentException>(() => EVRINO_Convert.ToInt("abc"));
    }

    [Fact]
    public void ToDouble_reads_dot_and_comma_alike()
    {
        Assert.Equal(1.5, EVRINO_Convert.ToDouble("1.5"));
        Assert.Equal(1.5, EVRINO_Convert.ToDouble("1,5"));
        Assert.Null(EVRINO_Convert.ToDouble_Nullable("x"));
    }

    [Fact]
    public void ToDateTime_Nullable_treats_a_blank_mask_and_min_date_as_no_date()
    {
        Assert.Null(EVRINO_Convert.ToDateTime_Nullable("  .  .    "));
        Assert.Null(EVRINO_Convert.ToDateTime_Nullable("0001-01-01"));
        Assert.Equal(new DateTime(2024, 5, 20), EVRINO_Convert.ToDateTime_Nullable("2024-05-20"));
        Assert.Equal(new DateTime(2024, 5, 20), EVRINO_Convert.ToDateTime_Nullable("20.05.2024", "dd.MM.yyyy"));
        Assert.Null(EVRINO_Convert.ToDateTime_Nullable("2024-05-20", "dd.MM.yyyy"));
    }

    [Fact]
    public void Dates_count_whole_years_and_bound_the_day()
    {
        Assert.Equal(23, EVRINO_Dates.GetAge(new DateTime(2000, 5, 20), new DateTime(2024, 5, 19)));
        Assert.Equal(24, EVRINO_Dates.GetAge(new DateTime(2000, 5, 20), new DateTime(2024, 5, 20)));
        var end = EVRINO_Dates.GetDate_End(new DateTime(2024, 1, 2, 10, 0, 0));
        Assert.Equal(new DateTime(2024, 1, 2, 23, 59, 59, 999), end);
        Assert.Equal("Месяц задан неверно", EVRINO_Dates.GetMonthName(13));
        Assert.True(EVRINO_Dates.Check_NullOrMin(DateTime.MinValue));
    }

    [Fact]
    public void CheckAll_IsNull_is_true_when_any_element_is_set()
    {
        Assert.True(EVRINO_Check.CheckAll_IsNull(null!, 1));
        Assert.False(EVRINO_Check.CheckAll_IsNull(null!, null!));
        Assert.False(EVRINO_Check.CheckAll_IsNull());
    }
}
