/*
 * Holds an action label plus a target method name, or a match-anything action when created with
 * "*", and fills placeholder tokens in the label for display from a Character and a Tournament.
 */
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Plugins;
public class Action {
    public string label;
    public string location; // the name of a method
    public bool isMatch;

    public Action(string label, string location) {
        this.label = label;
        // With "*" the location is left null, so IsTournament returns false and ToString prints an
        // empty target.
        if (location == "*") {
            this.isMatch = true;
        }
        else {
            this.location = location;
            this.isMatch = false;
        }
    }
    
    public string ResolveActionLabel(Character c, Tournament t) {
        
        if (c == null) {
            return label;
        }
        
        // The tokens are checked in order and the first one found wins: a label holding both gets
        // only %firstName% replaced. Replace swaps every occurrence of that token, and a null
        // character returns the label with its tokens intact.
        string replacementKey = "%firstName%";
        int replacementIndex = label.IndexOf(replacementKey);
        if (replacementIndex >= 0) {
            return label.Replace(replacementKey, c.firstName);
        }
        
        replacementKey = "%round%";
        replacementIndex = label.IndexOf(replacementKey);
        if (replacementIndex >= 0) {
            return label.Replace(replacementKey, new TournamentTracker(t).RoundLabel());
        }
                
        return label;
    }
    
    public bool IsTournament() {
        return location != null && location.StartsWith("tourney_");
    }

    public override string ToString() {
        return "<Action \"" + this.label + "\" => " + this.location + ">";
    }

}
