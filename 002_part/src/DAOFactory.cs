/*
 * Each call returns a new LocalPlayerDAOImpl as the PlayerDAO.
 */
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class DAOFactory
{
    public static PlayerDAO CreatePlayerDAO()
    {
        return new LocalPlayerDAOImpl();
    }
}
