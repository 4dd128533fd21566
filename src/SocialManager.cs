/*
 * Lazily creates one shared instance that hands a score and success and failure callbacks to a new
 * FBTemplateService request; OpenMoreGames has an empty body.
 */
using UnityEngine;

public class SocialManager
{
    private static SocialManager instance;


    public static SocialManager getInstance ()
    {
        if (instance == null)
        {
            instance = new SocialManager();
        }
        return instance;
    }

    public void GetFacebookTemplate(int score, FBTemplateServiceSuccessDelegate sDel, FBTemplateServiceFailureDelegate fDel)
    {
        new FBTemplateService().Request(score, sDel, fDel);
    }

    
    static public  void OpenMoreGames()
    {
       
    }
}
