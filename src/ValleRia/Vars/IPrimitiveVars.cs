namespace ValleRia.Vars {
    /// <summary>
    /// Typed access to vars of primitive types, with a fallback for missing ones.
    /// </summary>
    public interface IPrimitiveVars {
        short GetShort(string _id, short _fallback = default(short));

        int GetInt(string _id, int _fallback = default(int));

        long GetLong(string _id, long _fallback = default(long));

        float GetFloat(string _id, float _fallback = default(float));

        double GetDouble(string _id, double _fallback = default(double));

        decimal GetDecimal(string _id, decimal _fallback = default(decimal));

        bool GetBool(string _id, bool _fallback = default(bool));

        string GetString(string _id, string _fallback = default(string));
    }
}
