/*
 * Holds the user's custom dictionary words as one bindable string, grouped and labeled through
 * Strings, with a setter that stores the value and raises a change notification.
 */
using System.ComponentModel.DataAnnotations;
using PriroLin.Common.Resources.Text;

namespace PriroLin.Common.Client.WPFClient.ClientSettings;

public class UserDictionary: BindableUpdater<UserDictionary>
{
    public int Id { get; set; } = 1;

    private const string GroupNameUserDictionary = "UserDictionary_GroupName_UserDictionary";
    
    /// <summary>
    /// The default is a comma-separated list of short words ending in a trailing comma, so if split
    /// on commas it yields an empty last entry.
    /// </summary>
    private string _customDictionaryWords = "aba,adm,aft,att,bas,bb,bc,bs,calc,cle,cls,cr,dd,deb,des,dis,dly,dry,dn,dum,end,est,env,fig,fir,fly,for,fre,gal,geo,hel,imp,inf,inv,lib,loa,loc,mis,mut,nav,occ,por,pro,prov,prt,rad,rec,rul,sal,sc,sco,sea,sen,sd,shi,sta,stb,sur,syn,tar,tor,tr,tra,tro,tun,unm,use,war,who,";

    [Display(ResourceType = typeof(Strings), GroupName = GroupNameUserDictionary, Description = "UserDictionary_CustomDictionaryWords_Description")]
    public string CustomDictionaryWords
    {
        get => _customDictionaryWords;
        set
        {
            _customDictionaryWords = value;
            NotifyPropertyChanged(nameof(CustomDictionaryWords));
        }
    }
}
