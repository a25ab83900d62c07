namespace ValleRia.Utils.String
{
  /// <summary>
  /// What kind of number a string holds (see StringUtils.GetNumberType).
  /// </summary>
  public enum NumberType
  {
    NOT_A_NUMBER,
    INT,
    DECIMAL
  }
}
