/*
 * Checks the running Android app against values written into the code: its package name, the MD5
 * hash of its first signing certificate, and whether its manifest requests READ_PHONE_STATE. Each
 * package-manager query fetches the current activity through UnityPlayer on its own. ComPare
 * combines the three results into a single pass or fail, which SDKSupervisorDemo uses to decide
 * whether analytics start.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public class EndGame
{

    //参数需要的权限字符串
    static bool hasPermission(string permissionStr)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ja = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass pm = new AndroidJavaClass("android.content.pm.PackageManager");
        string packageName = ja.Call<string>("getPackageName");
        int GET_PERMISSIONS = pm.GetStatic<int>("GET_PERMISSIONS");
        AndroidJavaObject pckMgr = ja.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject packageInfo = pckMgr.Call<AndroidJavaObject>("getPackageInfo", new object[2] { packageName, GET_PERMISSIONS });
        // Reads the permissions the package declares as requested, not whether they were granted.
        string[] permissionArray = packageInfo.Get<string[]>("requestedPermissions");
        if (permissionArray != null && permissionArray.Length > 0)
        {
            for(int i = 0; i< permissionArray.Length; i++)
            {
                Debug.LogError(string.Concat("has permission ", permissionArray[i]));
                // Case-insensitive match; each permission checked, up to and including the match,
                // is written to the error log.
                if (permissionStr.ToLower().Equals(permissionArray[i].ToLower()))
                {
                    return true;
                }
            }
        }
        return false;
    }
    static string GetAndroidPackageName()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ja = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass pm = new AndroidJavaClass("android.content.pm.PackageManager");
        string packageName = ja.Call<string>("getPackageName");
        return packageName;
    }
    static string Md5Func(byte[] data)
    {
        MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();
        // The hash is turned into lowercase hex with two characters per byte, padded with a
        // leading zero, so a 16-byte MD5 gives 32 characters.
        byte[] hashed = md5Hasher.ComputeHash(data, 0, data.Length);
        md5Hasher.Clear();
        string str = string.Empty;
        for (int j = 0; j < hashed.Length; j += 1)
        {
            str += System.Convert.ToString(hashed[j], 16).PadLeft(2, '0');
        }
        str = str.PadLeft(32, '0');
        return str;
    }
    static string GetSignatureMD5Hash()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ja = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass pm = new AndroidJavaClass("android.content.pm.PackageManager");
        string packageName = ja.Call<string>("getPackageName");
        int GET_SIGNATURES = pm.GetStatic<int>("GET_SIGNATURES");
        AndroidJavaObject pckMgr = ja.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject packageInfo = pckMgr.Call<AndroidJavaObject>("getPackageInfo", new object[2] { packageName, GET_SIGNATURES });
        // Only the first signature is hashed; null comes back when the package reports none.
        AndroidJavaObject[] signatures = packageInfo.Get<AndroidJavaObject[]>("signatures");
        if (signatures != null && signatures.Length > 0)
        {
            byte[] signature = signatures[0].Call<byte[]>("toByteArray");
            return Md5Func(signature);
        }
        return null;
    }

    public static bool ComPare()
    {
        StringBuilder packageName = new StringBuilder();
        packageName.Append("com").Append(".cyvabex").Append(".IdleHaircut");
        StringBuilder signatureMd5hash = new StringBuilder();
        // The expected hash is in uppercase hex; the comparison below lowercases both sides.
        signatureMd5hash.Append("B4").Append("C7").Append("DB").Append("76").Append("DF").Append("8B").Append("4C").Append("35").Append("21").Append("71").Append("63").Append("07").Append("1D").Append("C6").Append("47").Append("38");

        string name = GetAndroidPackageName();
        string md5hash = GetSignatureMD5Hash();

        bool isPhoeState = hasPermission("android.permission.READ_PHONE_STATE");
        // A missing hash or package name is compared as an empty string, so it never matches.
        bool isSameSign = signatureMd5hash.ToString().ToLower().Equals(md5hash != null ? md5hash.ToLower() : string.Empty);
        bool isdiffPackageName = !packageName.ToString().ToLower().Equals(name != null ? name.ToLower() : string.Empty);
        // Passes only when the signature matches, the package name matches and READ_PHONE_STATE is
        // not requested.
        if (!isSameSign || isdiffPackageName || isPhoeState)
        {
            return false;
        }
        return true;
    }
}
