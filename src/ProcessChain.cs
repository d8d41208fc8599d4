using System;

namespace Telbetra.Framework.ApplicationServices
{
  /// <summary>
  /// Represents a unique value which identifies a process chain, that means one or many related processes.
  /// </summary>
  /// <remarks>
  /// This may be used to identify unique execution of importers, fetches or services.
  /// </remarks>
  [Serializable]
  public sealed class ProcessChain : IEquatable<ProcessChain>, ICloneable
  {
    #region Static Fields

    /// <summary>
    /// Represents an empty <see cref="ProcessChain"/>.
    /// </summary>
    public static readonly ProcessChain Empty = new ProcessChain();

    #endregion

    #region Static Operations

    /// <summary>
    /// Determines whether a specified <see cref="ProcessChain"/> is <c>null</c> or empty.
    /// </summary>
    /// <param name="value">The <see cref="ProcessChain"/> to test.</param>
    /// <returns>
    /// <c>true</c> if the <paramref name="value"/> parameter is <c>null</c> or empty; otherwise, <c>false</c>.
    /// </returns>
    public static Boolean IsNullOrEmpty(ProcessChain value)
    {
      // A Guid.Empty value counts as empty even on a non-null instance.
      Boolean isNullOrEmpty = true;


      if ((value != null) && (Guid.Empty != value.Value))
      {
        isNullOrEmpty = false;
      }

      return isNullOrEmpty;
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes an instance of the <see cref="ProcessChain"/> class.
    /// </summary>
    private ProcessChain()
    {
    }

    /// <summary>
    /// Initializes an instance of the <see cref="ProcessChain"/> class.
    /// </summary>
    /// <param name="value">The value of the <see cref="ProcessChain"/> instance.</param>
    public ProcessChain(String value)
    {
      // This throws when the string is null or not a GUID format that Guid accepts.
      this.Value = new Guid(value);
    }

    /// <summary>
    /// Initializes an instance of the <see cref="ProcessChain"/> class.
    /// </summary>
    /// <param name="value">The value of the <see cref="ProcessChain"/> instance.</param>
    public ProcessChain(Guid value)
    {
      this.Value = value;
    }

    /// <summary>
    /// Initializes an instance of the <see cref="ProcessChain"/> class.
    /// </summary>
    /// <param name="other">An instance of type <see cref="ProcessChain"/> which reference is copied.</param>
    /// <exception cref="ArgumentNullException"><paramref name="other"/> is <c>null</c>.</exception>
    public ProcessChain(ProcessChain other)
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
    /// Gets or sets the value of the <see cref="ProcessChain"/>.
    /// </summary>
    public Guid Value
    {
      get { return this.m_Value; }
      private set { this.m_Value = value; }
    }

    #endregion

    #region Operators

    /// <summary>
    /// Implicit conversion operator for conversion of <see cref="ProcessChain"/> to <see cref="Guid"/>.
    /// </summary>
    /// <returns>Returns the corresponding <see cref="Guid"/>.</returns>
    public static implicit operator Guid(ProcessChain value)
    {
      Guid returnValue = Guid.Empty;

      if (value != null)
      {
        returnValue = value.Value;
      }

      return returnValue;
    }

    /// <summary>
    /// Determines whether two specified instances of <see cref="ProcessChain"/> are equal.
    /// </summary>
    public static Boolean operator ==(ProcessChain left, ProcessChain right)
    {
      Boolean returnValue = false;

      // Two nulls are equal. A null left operand against a non-null right one is unequal.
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
    /// Determines whether two specified instances of <see cref="ProcessChain"/> aren't equal.
    /// </summary>
    public static Boolean operator !=(ProcessChain left, ProcessChain right)
    {
      return !(left == right);
    }

    #endregion

    #region Private Fields

    private Guid m_Value = Guid.Empty;

    #endregion

    #region Public Operations

    /// <summary>
    /// Determines whether this instance and a specified object, which must also be a <see cref="ProcessChain"/> object, have the same value.
    /// </summary>
    /// <param name="obj">A <see cref="System.Object"/> instance.</param>
    /// <returns>
    /// <c>true</c> if the <paramref name="obj"/> is a <see cref="ProcessChain"/> and its value is the same as this instance; otherwise, <c>false</c>.
    /// </returns>
    public override Boolean Equals(Object obj)
    {
      Boolean returnValue = false;


      if ((obj != null) && (this.GetType() == obj.GetType()))
      {
        returnValue = this.Equals((ProcessChain)obj);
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
    /// Returns a <see cref="String"/> representing the value of the <see cref="ProcessChain"/> instance.
    /// </summary>
    public override String ToString()
    {
      // The output uses braces and is upper-case, for example "{0A1B...}". Culture never affects
      // it.
      return this.Value.ToString("B").ToUpperInvariant();
    }
    
    #endregion

    #region IEquatable<ProcessChain>

    /// <summary>
    /// Indicates whether the current instance of <see cref="ProcessChain"/> is equal to another instance of <see cref="ProcessChain"/>.
    /// </summary>
    /// <param name="other">An instance of type <see cref="ProcessChain"/> which will be compared to current instance.</param>
    /// <returns>
    /// <c>true</c> if the current instance is equal to another instance; otherwise, <c>false</c>.
    /// </returns>
    public Boolean Equals(ProcessChain other)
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
          returnValue = this.Value.Equals(other.Value);
        }
      }

      return returnValue;
    }

    #endregion


    #region ICloneable Members

    /// <summary>
    /// Clones the current instance of <see cref="ProcessChain"/>.
    /// </summary>
    public Object Clone()
    {
      return new ProcessChain(this);
    }

    #endregion
  }
}
