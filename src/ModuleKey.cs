using System;

namespace Telbetra.Framework.ApplicationServices
{
  /// <summary>
  /// Represents the key (product-group) of a module.
  /// </summary>
  [Serializable]
  public sealed class ModuleKey : IEquatable<ModuleKey>, ICloneable
  {
    #region Static Fields

    /// <summary>
    /// Represents an empty <see cref="ModuleKey"/>.
    /// </summary>
    public static readonly ModuleKey Empty = new ModuleKey();

    #endregion

    #region Static Operations

    /// <summary>
    /// Determines whether a specified <see cref="ModuleKey"/> is <c>null</c> or empty.
    /// </summary>
    /// <param name="value">The <see cref="ModuleKey"/> to test.</param>
    /// <returns>
    /// <c>true</c> if the <paramref name="value"/> parameter is <c>null</c> or empty, or if value consists exclusively of white-space characters; otherwise, <c>false</c>.
    /// </returns>
    public static Boolean IsNullOrEmpty(ModuleKey value)
    {
      // Unlike the documentation says, whitespace-only values count as non-empty. Only null or a
      // zero-length Value is treated as empty.
      Boolean isNullOrEmpty = true;


      if ((value != null) && (!String.IsNullOrEmpty(value.Value)))
      {
        isNullOrEmpty = false;
      }

      return isNullOrEmpty;
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes an instance of the <see cref="ModuleKey"/> class.
    /// </summary>
    private ModuleKey()
    {
    }

    /// <summary>
    /// Initializes an instance of the <see cref="ModuleKey"/> class.
    /// </summary>
    /// <param name="value">The value of the <see cref="ModuleKey"/> instance.</param>
    public ModuleKey(String value)
    {
      this.Value = value;
    }

    /// <summary>
    /// Initializes an instance of the <see cref="ModuleKey"/> class.
    /// </summary>
    /// <param name="other">An instance of type <see cref="ModuleKey"/> which reference is copied.</param>
    /// <exception cref="ArgumentNullException"><paramref name="other"/> is <c>null</c>.</exception>
    public ModuleKey(ModuleKey other)
    {
      if (other == null)
      {
        throw new ArgumentNullException("other");
      }
      this.Value = other.Value;
    }

    #endregion

    #region Properties / Indexers

    /// <summary>
    /// Gets or sets the value of the <see cref="ModuleKey"/>.
    /// </summary>
    /// <exception cref="ArgumentNullException"><paramref name="value"/> is <c>null</c>.</exception>
    public String Value
    {
      get { return this.m_Value; }
      private set
      {
        if (value == null)
        {
          throw new ArgumentNullException("value");
        }
        // Values are stored upper-cased with the invariant culture, so "abc" and "ABC" produce
        // equal keys and equal hash codes.
        this.m_Value = value.ToUpperInvariant();
      }
    }

    #endregion

    #region Operators

    /// <summary>
    /// Implicit conversion operator for conversion of <see cref="ModuleKey"/> to <see cref="String"/>.
    /// </summary>
    /// <returns>Returns the corresponding <see cref="String"/>.</returns>
    public static implicit operator String(ModuleKey value)
    {
      String returnValue = null;


      if (value != null)
      {
        returnValue = value.Value;
      }

      return returnValue;
    }

    /// <summary>
    /// Determines whether two specified instances of <see cref="ModuleKey"/> are equal.
    /// </summary>
    public static Boolean operator ==(ModuleKey left, ModuleKey right)
    {
      Boolean returnValue = false;

      // Two null references are equal. A null left operand with a non-null right one is unequal.
      if (!Object.ReferenceEquals(left, right))
      {
        if (!Object.ReferenceEquals(left, null))
        {
          returnValue = left.Equals(right);
        }
      }
      else
      {
        returnValue = true;
      }

      return returnValue;
    }

    /// <summary>
    /// Determines whether two specified instances of <see cref="ModuleKey"/> aren't equal.
    /// </summary>
    public static Boolean operator !=(ModuleKey left, ModuleKey right)
    {
      return !(left == right);
    }

    #endregion

    #region Private Fields

    private String m_Value = String.Empty;

    #endregion

    #region Public Operations

    /// <summary>
    /// Determines whether this instance and a specified object, which must also be a <see cref="ModuleKey"/> object, have the same value.
    /// </summary>
    /// <param name="obj">A <see cref="System.Object"/> instance.</param>
    /// <returns>
    /// <c>true</c> if the <paramref name="obj"/> is a <see cref="ModuleKey"/> and its value is the same as this instance; otherwise, <c>false</c>.
    /// </returns>
    public override Boolean Equals(Object obj)
    {
      Boolean returnValue = false;


      // An exact type match is required, which is enough because the class is sealed.
      if ((obj != null) && (this.GetType() == obj.GetType()))
      {
        returnValue = this.Equals((ModuleKey)obj);
      }

      return returnValue;
    }

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    public override Int32 GetHashCode()
    {
      return Value.GetHashCode();
    }

    /// <summary>
    /// Returns a <see cref="String"/> representing the value of the <see cref="ModuleKey"/> instance.
    /// </summary>
    public override String ToString()
    {
      return this.Value;
    }
    
    #endregion

    #region Parsing Operations

    /// <summary>
    /// Converts a <see cref="String"/> to its equivalent unicode key <see cref="ModuleKey"/> representation.
    /// </summary>
    /// <param name="value">The string to convert.</param>
    /// <returns>A <see cref="ModuleKey"/> equivalent to <paramref name="value"/>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="value"/> is <c>null</c>.</exception>
    public static ModuleKey Parse(String value)
    {
      return new ModuleKey(value);
    }

    /// <summary>
    /// Tries to convert a <see cref="String"/> to its equivalent unicode key representation <see cref="ModuleKey"/>.
    /// </summary>
    /// <param name="value">The string to convert.</param>
    /// <param name="result">When this method returns, contains key representation equivalent to the value contained in <paramref name="value"/> if the conversion succeeded.</param>
    /// <returns>
    /// <c>true</c> if <paramref name="value"/> was converted successfully; otherwise, <c>false</c>. This operation returns false if the <paramref name="value"/>
    /// parameter is <c>null</c>.
    /// </returns>
    public static Boolean TryParse(String value, out ModuleKey result)
    {
      result = null;
      Boolean returnValue = false;


      // An empty string is rejected here, whereas Parse accepts it and produces an empty key.
      if (!String.IsNullOrEmpty(value))
      {
        result = new ModuleKey(value);
        returnValue = true;
      }

      return returnValue;
    }

    #endregion

    #region IEquatable<ModuleKey>

    /// <summary>
    /// Indicates whether the current instance of <see cref="ModuleKey"/> is equal to another instance of <see cref="ModuleKey"/>.
    /// </summary>
    /// <param name="other">An instance of type <see cref="ModuleKey"/> which will be compared to current instance.</param>
    /// <returns>
    /// <c>true</c> if the current instance is equal to another instance; otherwise, <c>false</c>.
    /// </returns>
    public Boolean Equals(ModuleKey other)
    {
      Boolean returnValue = false;


      if (!Object.ReferenceEquals(other, null))
      {
        if (Object.ReferenceEquals(other, this))
        {
          returnValue = true;
        }
        else
        {
          returnValue = this.Value.Equals(other.Value, StringComparison.OrdinalIgnoreCase);
        }
      }

      return returnValue;
    }

    #endregion

    #region ICloneable Members

    /// <summary>
    /// Clones the current instance of <see cref="ModuleKey"/>.
    /// </summary>
    public Object Clone()
    {
      return new ModuleKey(this);
    }

    #endregion
  }
}
