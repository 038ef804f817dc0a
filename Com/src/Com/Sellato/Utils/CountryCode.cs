/*
 * Holds one country's four identifiers (full name, two-letter code, three-letter code and a
 * numeric code kept as a string), set only by the constructor and exposed through getters.
 */
namespace Com.Sellato.Utils
{
  public class CountryCode
  {
    private string myFullName;
    private string myDigraph;
    private string myTrigraph;
    private string myNumber;

    public string FullName {
      get { return myFullName; }
    }

    public string Digraph {
      get { return myDigraph; }
    }

    public string Trigraph {
      get { return myTrigraph; }
    }

    public string Number {
      get { return myNumber; }
    }
    
    public CountryCode(string fullName, string digraph, string trigraph, string number) {
      myFullName = fullName;
      myDigraph = digraph;
      myTrigraph = trigraph;
      myNumber = number;
    }

    /// <summary>
    /// Joins the four fields with commas, so CANADA gives "CANADA, CA, CAN, 124".
    /// </summary>
    public override string ToString() {
      return myFullName + ", " + myDigraph + ", " + myTrigraph + ", " + myNumber;
    }
  }
}
