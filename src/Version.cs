/*
 * Value type for major.minor.revision versions, parsed from text and converted back by the
 * implicit operators; == compares all three numbers.
 */
using System.Text.RegularExpressions;
using System;

public struct Version
{

    public int major, minor, revision;
    public Version(string version)
    {
        this.revision = this.minor = this.major = 0;

        // quick failure for null or empty strings
        if (String.IsNullOrEmpty(version))
            return;
        // The pattern is unanchored, so "v2.10" parses as 2.10.0, and "1.2" leaves revision at 0.
        // At most six digits per part keep int.Parse within range.
        var regex = new Regex(@"(?<Major>[0-9]{1,6})\.(?<Minor>[0-9]{1,6})\.?(?<Revision>[0-9]{1,6})?");
        // failure for non-matching strings
        if (!regex.IsMatch(version))
            return;
        var matches = regex.Matches(version);
        // Each match overwrites the fields, so "1.2.3 and 4.5" yields 4.5.0.
        foreach(Match match in matches) {
            this.major = match.Groups["Major"].Success ? int.Parse(match.Groups["Major"].Value) : 0;
            this.minor = match.Groups["Minor"].Success ? int.Parse(match.Groups["Minor"].Value) : 0;
            this.revision = match.Groups["Revision"].Success ? int.Parse(match.Groups["Revision"].Value) : 0;
        }
    }

    public override string ToString()
    {
        return string.Format("[Version Major:{0} Minor:{1} Revision:{2}]",this.major,this.minor,this.revision);
    }

    public override bool Equals(object obj)
    {
        // For a struct this compares field values, which matches == for two Versions.
        return base.Equals(obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public static implicit operator Version(string value){
        return new Version(value);
    }

    public static implicit operator string(Version value){
        // Always writes three parts, so "1.2" round-trips as "1.2.0".
        return value.major + "." + value.minor + "." + value.revision;
    }



    public static bool operator ==(Version a, Version b)
    {
        return (a.major == b.major) && (a.minor == b.minor) && (a.revision == b.revision);
    }
    public static bool operator !=(Version a, Version b)
    {
        return !(a == b);
    }
}
