/*
 * Carries vehicles along with a moving object. A car entering the trigger has its root made a
 * child of ParentToBe, and leaving the trigger detaches it to the scene root. When a ship is set,
 * entry also swaps the ship, truss and funnel meshes to transparent materials.
 */
using UnityEngine;

public class ParentTrigger : MonoBehaviour
{
    public GameObject ParentToBe;
    public GameObject shipGameObject;
    public GameObject shipTrussObject1;
    public GameObject shipTrussObject2;
    public GameObject shipFunnelObject;

    public Material TransparentWhite;
    public Material TransparentGrey;
    public Material TransparentBlue;
    public Material TransparentGreen;
    public Material TransparentRed;
    public Material TransparentDark;

    void OnTriggerEnter(Collider other)
    {
        // Assumes the collider sits three levels below the vehicle root; only the colliders tagged
        // as the player's or an AI car are handled.
        if (other.gameObject.tag != "mainCar" && other.gameObject.tag != "AiCar")
        {
            return;
        }
        // As a child, the vehicle root then moves with ParentToBe's transform.
        other.transform.parent.parent.parent = ParentToBe.transform;
        // This null check on the ship alone guards all four mesh swaps, so the trusses and funnel
        // must be assigned whenever the ship is.
        if (shipGameObject != null)
        {
            // Renderer.materials hands back an array, so its slots are edited and then assigned
            // back to take effect. The ship mesh needs at least three material slots, each truss
            // five and the funnel four.
            Material[] mat = shipGameObject.GetComponent<MeshRenderer>().materials;
            mat[0] = TransparentWhite;
            mat[1] = TransparentGrey;
            mat[2] = TransparentBlue;
            shipGameObject.GetComponent<MeshRenderer>().materials = mat;

            Material[] matGreen1 = shipTrussObject1.GetComponent<MeshRenderer>().materials;
            matGreen1[0] = TransparentGreen;
            matGreen1[1] = TransparentGreen;
            matGreen1[2] = TransparentGreen;
            matGreen1[3] = TransparentGreen;
            matGreen1[4] = TransparentGreen;
            shipTrussObject1.GetComponent<MeshRenderer>().materials = matGreen1;

            Material[] matGreen2 = shipTrussObject2.GetComponent<MeshRenderer>().materials;
            matGreen2[0] = TransparentGreen;
            matGreen2[1] = TransparentGreen;
            matGreen2[2] = TransparentGreen;
            matGreen2[3] = TransparentGreen;
            matGreen2[4] = TransparentGreen;
            shipTrussObject2.GetComponent<MeshRenderer>().materials = matGreen2;

            Material[] matFunnel = shipFunnelObject.GetComponent<MeshRenderer>().materials;
            matFunnel[0] = TransparentWhite;
            matFunnel[1] = TransparentGrey;
            matFunnel[2] = TransparentRed;
            matFunnel[3] = TransparentGrey;
            shipFunnelObject.GetComponent<MeshRenderer>().materials = matFunnel;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "mainCar" || other.gameObject.tag == "AiCar")
        {
            // Only the parent link is cleared; the transparent materials stay in place.
            other.transform.parent.parent.parent = null;
        }
    }
}
