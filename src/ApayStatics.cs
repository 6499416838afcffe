/*
 * Holds static payment settings: a product id, four item ids and three server endpoint strings
 * built by prefixing the host taken from ServerAddress.Host.
 */
using UnityEngine;

public class ApayStatics : MonoBehaviour {

    /// <summary>
    /// //////////////////ApayAndriod数据//////////////////
    /// </summary>
    public static string productid = "YOUR_PRODUCT_ID";
    public static string[] itemid = new string[4] { "001", "002", "003", "004" };
    public static string url_ip = ServerAddress.Host;
    public static string url_GetOrderid = "http://" + url_ip + "/server/mobilepay/ybpayorderid.php";
    public static string url_CheckOrder = "http://" + url_ip + "/server/zone.php?type=checkorder";
    public static string url_AlipayOrder= "http://" + url_ip + "/server/alipayok/index.php";
}
