/*
 * Collects log text in one shared StringBuilder. LogAdd appends each string with no separator.
 */
using System.Text;
using UnityEngine;

public class LogManager
{
    public StringBuilder LogData;
    
    private static LogManager pInstance = null;

    private LogManager()
    {
        LogData = new StringBuilder();
    }
    public static LogManager GetInstance()
    {
        if( pInstance == null )
        {
            pInstance = new LogManager();
        }

        return pInstance;
    }

    public void LogAdd( string log )
    {
        LogData.Append( log );
    }
}
